/*
 * Scripted action like ChessMoveTo, but it can move another actor's chess marker. The List
 * attribute names three methods as strings, and together they drive an actor picker.
 * GetActorNameList fills the picker, GetCurrentActor maps the stored UID to a row, and
 * SetActorIndex stores the UID of the chosen row. GetActor then resolves that UID when the move
 * starts and falls back to the owner.
 */
using UnityEngine;
using EvraNor.VMAction;
using EvraNor;
using DG.Tweening;
using System.Collections.Generic;

namespace ElraVex
{
    public class MoveChessTo : TA_ActionBase
    {

        [Field("", "", "to")]
        [List(typeof(MoveChessTo), "GetActorNameList", "GetCurrentActor", "SetActorIndex","")]
        long actorUID = -1;
        public List<string> GetActorNameList()
        {
            // Row 0 is always the owner itself, so every VM actor index is shifted by one in the
            // picker.
            var actorList = new List<string>() { "Key_Self" };
            actorList.AddRange(VM.instance.GetActorNameList(owner));

            return actorList;
        }

        public int GetCurrentActor()
        {
            if (actorUID == owner.uid)
            {
                return 0;
            }

            // Example: an actor at VM index 2 shows as row 3.
            return VM.instance.GetActorIndex(actorUID, owner) + 1;
        }

        public void SetActorIndex(int index)
        {
            // Row 0 asks VM for index -1. If nothing is returned, the owner is stored, which
            // matches the Key_Self row.
            var actor = VM.instance.GetActorByIndex(index - 1, owner);
            if (actor == null)
            {
                actor = owner;
            }
            actorUID = actor.uid;
        }

        protected TA_Actor GetActor()
        {
            var actor = VM.instance.GetActorByUID(actorUID) as TA_Actor;
            
            // The default UID of -1, or a UID that no longer resolves to a TA_Actor, moves the
            // owner instead.
            if(actor == null)
            {
                actor = owner;
            }
            return actor;
        }

        [Field("horizontal")]
        [Limit("Chess")]
        string horizontal = "A";

        [Field("vertical", "vertical")]
        [Limit(1, 8)]
        int vertical = 1;

        bool isMoving = true;
        public MoveChessTo(string token, Actor actor, string displayName) : base(token, actor, displayName)
        {
        }

        protected override void OnEnter()
        {
            isMoving = true;
            int x = TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.Letter.IndexOf(horizontal);
            Chess_Piece targetPiece = ElraVex.TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.chessPieces[x, vertical - 1];
            TA_Actor_ChessPos chessPos = GetActor().ChessPos;
            if (chessPos != null && targetPiece != null)
            {
                TA_MonoBehaviourSingleton<TA_ChessSceneManager>.Instance.PlacePiece(chessPos, targetPiece, false);
            }
            // Ends immediately when there is nothing to move or the marker is already on the
            // square.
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
