/*
 * Scripted action that calls SetChessHighlight(true, false) on the piece at one board square. It
 * matches the dark action except for the first argument.
 */
using UnityEngine;
using EvraNor;
using EvraNor.VMAction;

namespace ElraVex
{
    public class ChessboardAppearanceLightAction : AbstractAction
    {
        [Field("horizontal")]
        [Limit("Chess")]
        string horizontal = "A";

        [Field("vertical", "vertical", "light")]
        [Limit(1, 8)]
        int vertical = 1;

        public ChessboardAppearanceLightAction(string token, Actor actor, string displayName)
            : base(token, actor, displayName)
        {
        }

        protected override void OnEnter()
        {
            Debug.Log(horizontal);
            int x = TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.Letter.IndexOf(horizontal);
          
            // The rank is 1-based, so vertical 1 reads row 0 of the grid.
            ElraVex.TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.chessPieces[x, vertical - 1].SetChessHighlight(true, false);
        }

        protected override bool OnUpdate()
        {
            // Always false, unlike the move actions, which stay true while their tween runs.
            return false;
        }
    }
    
}
