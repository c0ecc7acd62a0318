/*
 * Scripted action that calls SetChessHighlight(false, false) on the piece at one board square. The
 * square is chosen by a letter column and a 1-based rank.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    public class ChessboardAppearanceDarkAction : AbstractAction
    {
        [Field("horizontal")]
        [Limit("Chess")]
        string horizontal = "A";

        [Field("vertical", "vertical", "dark")]
        [Limit(1, 8)]
        int vertical = 1;

        public ChessboardAppearanceDarkAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {
        }

        protected override void OnEnter()
        {
            
           Debug.Log(horizontal);
            int x = TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.Letter.IndexOf(horizontal);
            // vertical - 1 turns the 1-based rank into the grid's row index. The column is the
            // letter's index in Letter.
            ElraVex.TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.chessPieces[x, vertical - 1].SetChessHighlight(false, false);
        }

        protected override bool OnUpdate()
        {
            return false;
        }
    }
    
}
