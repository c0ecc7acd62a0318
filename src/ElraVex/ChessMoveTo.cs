/*
 * Scripted action that slides the owning actor's chess marker onto one board square. On entry it
 * looks up that square's piece in the scene manager's grid, calls PlacePiece, then tweens the
 * marker there with DOTween while OnUpdate returns true. Board rotation is switched off for the
 * length of the tween and switched back on in its completion callback.
 */
using UnityEngine;
using EvraNor.VMAction;
using EvraNor;
using DG.Tweening;

namespace ElraVex
{
    public class ChessMoveTo : TA_ActionBase
    {
        [Field("horizontal")]
        [Limit("Chess")]
        string horizontal = "A";

        [Field("vertical", "vertical")]
        [Limit(1, 8)]
        int vertical = 1;

        bool isMoving = true;
        public ChessMoveTo(string token, Actor actor, string displayName) : base(token, actor, displayName)
        {
        }

        protected override void OnEnter()
        {
            isMoving = true;
            // The column is the letter's position in the manager's Letter list. The rank is
            // 1-based (Limit 1..8), so vertical 3 reads row 2.
            int x = TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.Letter.IndexOf(horizontal);
            Chess_Piece targetPiece = ElraVex.TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.chessPieces[x, vertical - 1];
            TA_Actor_ChessPos chessPos = owner.ChessPos;
            if (chessPos != null && targetPiece != null)
            {
                TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.PlacePiece(chessPos, targetPiece, false);
            }
            // There is no tween when either side is missing or the marker already sits on the
            // square, so the action ends at once.
            if (chessPos == null || targetPiece == null || chessPos.transform.position == targetPiece.transform.position){
                isMoving = false;
            } else {
                TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.canRotate = false;
                chessPos.transform.DOMove(targetPiece.transform.position,duration).OnComplete(
                    () =>
                    {
                        isMoving = false;
                        TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.canRotate = true;
                    });
            }
        }

        float duration = 1f;

        protected override bool OnUpdate()
        {
            return  isMoving;
        
        }
    }
}
