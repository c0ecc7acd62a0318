/*
 * Holds the board cell that a chess actor currently references; assigning a new cell switches off
 * the old cell's highlight, but only while the VM is not playing.
 */
using EvraNor;
using UnityEngine;
using EvraNor.VMAction;

public class TA_Actor_ChessPos : MonoBehaviour
{

    //棋子移动时周围灯亮

    private Chess_Piece setChessPiece;
    public Chess_Piece SetChessPiece
    {
        get
        {
            return setChessPiece;
        }
        set
        {
            //不简化踩点测试时关掉提示的块
            if (setChessPiece != null && !VM.instance.IsPlaying)
            {
                setChessPiece.SetChessHighlight(false, true);
            }
            setChessPiece = value;
        }
    }

    // Use this for initialization
    void Start()
    {

    }

}
