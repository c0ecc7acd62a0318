using UnityEngine;
using EvraNor.VMAction;
using EvraNor;
using DG.Tweening;

namespace ElraVex
{
    /// <summary>
    /// Moves this actor's chess position to the square given by a column letter and a row from 1 to
    /// 8, animating over duration seconds.
    /// </summary>
    public class ChessMoveTo : TA_ActionBase
    {
        [Field("horizontal")]
        [Limit("Chess")]
        string horizontal = "A";

        [Field("vertical", "vertical")]
        [Limit(1, 8)]
        int vertical = 1;

        bool snap = true;
        public ChessMoveTo(string token, Actor actor, string displayName) : base(token, actor, displayName)
        {
        }

        protected override void OnEnter()
        {
            snap = true;
            // The column letter's index in Letter gives x; rows are 1-based, so vertical - 1.
            int x = TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.Letter.IndexOf(horizontal);
            Chess_Piece chess_Piece = ElraVex.TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.chessPieces[x, vertical - 1];
            TA_Actor_ChessPos tA_Actor_ChessPos = owner.ChessPos;
            if (tA_Actor_ChessPos != null && chess_Piece != null)
            {
                TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.PlacePiece(tA_Actor_ChessPos, chess_Piece, false);
            }
            if (tA_Actor_ChessPos == null || chess_Piece == null || tA_Actor_ChessPos.transform.position == chess_Piece.transform.position){
                snap = false;
            } else {
                // Board rotation stays off while the piece moves and is turned back on when the
                // tween completes.
                TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.canRotate = false;
                tA_Actor_ChessPos.transform.DOMove(chess_Piece.transform.position,duration).OnComplete(
                    () =>
                    {
                        snap = false;
                        TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.canRotate = true;
                    });
            }
        }

        float duration = 1f;

        /// <summary>
        /// Returns true, meaning still running, until the move finishes.
        /// </summary>
        protected override bool OnUpdate()
        {
            return  snap;
        
        }
    }
}
