/*
 * Singleton that owns the 8×8 board. Awake builds one collider object per cell on the "ChessPiece"
 * layer and stores each cell in a flat list and in a [column,row] array. InitChess later sets up
 * the camera, program view and post-processing. Actors are matched to cells by a downward raycast,
 * and the mouse by a camera raycast; both hit only cell colliders. haveChessman on each cell is
 * the occupancy record: SetLight reads it, and PlacePiece and OnVMStopChessReset write it.
 */
using ElraVex;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.PostProcessing;


public class TA_ChessSceneManager : TA_MonoBehaviourSingleton<TA_ChessSceneManager>
{
    //棋盘字母
    private List<string> letter = new List<string> { "A", "B", "C", "D", "E", "F", "G", "H" };
    public List<string> Letter
    {
        get
        {
            return letter;
        }
    }
    //格子宽度，包括间隔
    private float chessCellSize = 0.25f;
    public float ChessCellSize
    {
        get
        {
            return chessCellSize;
        }
    }
    //棋盘长度，只有一个，长宽一致
    private int chessLength = 8;
    public int ChessLength
    {
        get
        {
            return chessLength;
        }
    }
    //棋部件
    public List<Chess_Piece> allPieces = new List<Chess_Piece>();
    public Chess_Piece[,] chessPieces;
    private float rotateSpeed = -50f;
    public Transform chessBoard;
    public bool canRotate = false;

    protected override void Awake()
    {
        base.Awake();
        // The array must be allocated before InitChessPiecesCollider fills it.
        chessPieces = new Chess_Piece[ChessLength, ChessLength];
        InitChessPiecesCollider();
    }

    public void InitChess()
    {
        SetChessCameraInitRotate();
        ChessSensingTab();
        AddCameraPostProcessingEffects();
    }

    private static void ChessSensingTab()
    {
        TA_ProgramView programView = TA_EditorApplication.GetWindow(EditorWindowType.ProgramView) as TA_ProgramView;
        programView.GetComponentInChildren<TA_ProgramGroup>(true).sensingTab.SetActive(true);
    }

    void FixedUpdate()
    {
        RotateChessboard();
    }

    void RotateChessboard()
    {
        if (Input.GetMouseButton(1) && canRotate && chessBoard != null)
        {
            // Inside FixedUpdate, Time.deltaTime equals the fixed step. With a 0.02 s step and a
            // mouse X of 2, the board turns 2 × 0.02 × -50 = -2 degrees about the up axis.
            chessBoard.Rotate(Vector3.up * Time.deltaTime * Input.GetAxis("Mouse X") * rotateSpeed);
        }
    }

    void SetChessCameraInitRotate()
    {
        canRotate = true;
        TA_SceneCamera.Instance.CanMove = false;
        // The scene camera is locked in place and pitched 50 degrees onto the board, and
        // scene-view input is locked, while right-drag rotation of the board is enabled.
        TA_SceneCamera.Instance.SetRotate(Quaternion.Euler(50f, 0, 0));
        TA_Editor.Instance.SceneView.Is_LockInput = true;
    }

    /// <summary>
    /// 在场景中生成棋盘
    /// </summary>
    void InitChessPiecesCollider()
    {
        // Centres the grid on the origin: with 8 cells of 0.25, the first centre is -(0.25 × 3.5)
        // = -0.875 on x and z, and the last is 0.875. Letter holds eight names, so chessLength
        // cannot exceed eight.
        Vector3 beginPoint = new Vector3(-(chessCellSize * ((chessLength / 2) - 0.5f)), 0, -(chessCellSize * ((chessLength / 2) - 0.5f)));
        for (int i = 0; i < chessLength; i++)
        {
            for (int j = 0; j < chessLength; j++)
            {
                GameObject go = new GameObject("Piece_" + Letter[i] + "_" + (j + 1));
                go.layer = LayerMask.NameToLayer("ChessPiece");
                // Example: i 2 and j 4 give cell "Piece_C_5" with letter_Num 3 and num 5.
                // SetParent keeps the world position by default, so the cell stays where it was
                // placed.
                go.transform.position = beginPoint + new Vector3(i, 0, j) * chessCellSize;
                go.transform.SetParent(TA_SceneManager.Instance.transform);
                Chess_Piece piece = go.AddComponent<Chess_Piece>();
                piece.InitPiece(Letter[i], i + 1, j + 1);
                allPieces.Add(piece);
                chessPieces[i, j] = piece;
                BoxCollider collider = go.AddComponent<BoxCollider>();
                // A slab as wide as the cell and a tenth of its width tall (0.25 × 0.025 × 0.25).
                collider.size = new Vector3(1, 0.1f, 1) * chessCellSize;

            }
        }
    }

    /// <summary>
    /// 检测范围内有无部件
    /// 玩具拆解
    /// </summary>
    /// <param name="actorG"></param>
    /// <param name="pointOri"></param>
    /// <param name="isLoaded"></param>
    public void ChessVenusCheckPiece(GameObject actorG, Vector3 pointOri, bool isLoaded = false)
    {
        //玩具半高，只会检测到正下方的碰撞体
        var curRay = new Ray(pointOri + Vector3.up, Vector3.down);
        Debug.DrawRay(pointOri, Vector3.down, Color.green);
        RaycastHit hit;
        // The ray starts one unit above pointOri, is at most ChessLength (8) long and is masked to
        // cell colliders. The actor object must carry a TA_Actor_ChessPos component.
        if (Physics.Raycast(curRay, out hit, ChessLength, 1 << LayerMask.NameToLayer("ChessPiece")))
        {
            TA_Actor_ChessPos chessPos = actorG.GetComponent<TA_Actor_ChessPos>();
            Chess_Piece curPiece = hit.transform.GetComponent<Chess_Piece>();
            //ori location
            if (chessPos.SetChessPiece == null)
            {
                SetLight(chessPos, curPiece);
            }
            else
            {
                if (chessPos.SetChessPiece != curPiece)
                {
                    SetLight(chessPos, curPiece);
                }
            }
            //没有被踩下
            if (isLoaded)
            {
                PlacePiece(chessPos, curPiece, true);
            }
        }
    }

    void SetLight(TA_Actor_ChessPos pos, Chess_Piece curPiece)
    {
        // Occupied cells are skipped, so the actor keeps its previous cell and nothing is lit.
        // Lighting uses the default drag flag, so all other frames are darkened first.
        if (!curPiece.haveChessman)
        {
            pos.SetChessPiece = curPiece;
            pos.SetChessPiece.SetChessHighlight(true);
        }

    }

    public void SetAllDark()
    {
        foreach (var item in Instance.allPieces)
        {
            item.SetChessHighlight(false);
        }
    }

    public void OnVMStopChessReset()
    {
        SetAllDark();

        // Clears every occupancy flag and re-enables rotation; actors' cell references are left as
        // they are.
        for (int i = 0; i < allPieces.Count; i++)
        {
            allPieces[i].haveChessman = false;
        }

        canRotate = true;
    }

    void AddCameraPostProcessingEffects()
    {
        PostProcessingBehaviour bh = TA_SceneCamera.Instance.gameObject.AddComponent<PostProcessingBehaviour>();
        PostProcessingProfile profile = Resources.Load<PostProcessingProfile>("ChessPostProcessing");
        bh.profile = profile;
    }

    public int GetMousePostion(ChessPieceDir dir)
    {
        Ray mouseRay = TA_EditorApplication.ActiveSceneCamera.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // The ray length is ChessLength × 10 = 80. Over "Piece_C_5", Horizontal returns 3 and
        // Vertical returns 5; when nothing is hit, the result is 0.
        if (Physics.Raycast(mouseRay, out hit, ChessLength * 10, 1 << LayerMask.NameToLayer("ChessPiece")))
        {
            Chess_Piece curPiece = hit.transform.GetComponent<Chess_Piece>();
            switch (dir)
            {
                case ChessPieceDir.Horizontal:
                    {
                        return curPiece.letter_Num;
                    }
                case ChessPieceDir.Vertical:
                    {
                        return curPiece.num;
                    }
            }

        }
        return 0;

    }

    public void PlacePiece(TA_Actor_ChessPos curChess, Chess_Piece targetPiece, bool snap = true)
    {
        // The occupancy of the actor's current cell is cleared before the target is marked; when
        // the current cell is the target, the flag ends up true again.
        if (curChess.SetChessPiece != null)
        {
            curChess.SetChessPiece.haveChessman = false;
        }
        if (snap)
        {
            curChess.transform.position = targetPiece.transform.position;
        }
        curChess.SetChessPiece = targetPiece;
        targetPiece.haveChessman = true;
    }
}
