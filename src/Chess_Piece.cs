/*
 * Represents one board cell: it records its 1-based column letter, column number and row number,
 * tracks whether a chessman occupies it, and shows or hides a highlight frame. Lighting a frame
 * with drag set first asks the chess scene manager to darken every cell, which switches off frames
 * lit earlier.
 */
using UnityEngine;
using EvraNor;

public class Chess_Piece : MonoBehaviour
{
    //棋部件实际的棋盘坐标
    public string letter;
    public int letter_Num;
    public int num;
    private GameObject highlightFrame;
    public bool haveChessman = false;

    private float offset = 0.001f;
    // Use this for initialization
    void Start()
    {
    }

    //初始化棋盘信息
    public void InitPiece(string letter, int letter_Num, int num)
    {
        this.letter_Num = letter_Num;
        this.letter = letter;
        this.num = num;
    }

    public void SetChessHighlight(bool state, bool drag = true)
    {

        if (highlightFrame == null)
        {
            var loadPrefab = Resources.Load<GameObject>("HighlightFrame");
            // The frame is created lazily on first use, as a child of the cell nudged 0.001 along
            // each axis and scaled to the manager's cell size (0.25).
            highlightFrame = Instantiate(loadPrefab, transform.position + Vector3.one * offset, Quaternion.identity, transform);
            highlightFrame.transform.localScale = Vector3.one * TA_ChessSceneManager.Instance.ChessCellSize;
            highlightFrame.transform.localRotation = Quaternion.identity;
        }

        // SetAllDark calls this method with state false on every cell, so the first such pass also
        // creates a hidden frame on each cell.
        if (state && drag)
        {
            TA_ChessSceneManager.Instance.SetAllDark();
        }

        highlightFrame.SetActive(state);
    }

}
