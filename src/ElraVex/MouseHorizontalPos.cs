/*
 * Exposes the board cell under the mouse as a program variable. The base class reports the 1-based
 * column from the chess scene manager's mouse raycast, and the subclass only overrides Dir so that
 * it reports the row instead. The value is refreshed on entry and on every update, and it reads
 * "0" when the pointer is over no cell.
 */
using EvraNor;
using EvraNor.VMAction;
using UnityEngine;

#region Sensing

namespace ElraVex
{
    public class MouseHorizontalPos : VariableActionBase
    {
        public MouseHorizontalPos(string token, Actor actor, string displayName) : base(token, actor, displayName) { }
        protected virtual ChessPieceDir Dir
        {
            get
            {
                return ChessPieceDir.Horizontal;
            }
        }

        protected override bool OnUpdate()
        {
            onChangeValue();
            return false;
        }

        protected override void OnEnter()
        {
            onChangeValue();
        }

        public override string GetVariableValue()
        {
            int letterNum = TA_ChessSceneManager.Instance.GetMousePostion(Dir);
            Debug.Log(Dir.ToString() + letterNum);
            return letterNum.ToString();
        }
    }

    public class MouseVerticalPos : MouseHorizontalPos
    {
        public MouseVerticalPos(string token, Actor actor, string displayName) : base(token, actor, displayName) { }
        protected override ChessPieceDir Dir
        {
            get
            {
                return ChessPieceDir.Vertical;
            }
        }
    }
}
#endregion Sensing
