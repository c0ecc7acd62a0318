/*
 * Maps abstract driving buttons to keys and answers pressed, held and released queries for them.
 * Awake sets the shared instance and builds one unbound entry per button code, then binds W, S, A
 * and D for the PC type. Only the PC type reads Unity keyboard state; every other type returns
 * false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputMgr : MonoBehaviour
{
    public static InputMgr Instance = null;
    public enum InputType
    {
        emIT_PC = 0,
        emIT_Andriod,
        emIT_IOS,

        emIT_Max,
    }
    
    public enum ButtonCode
    {
        emBC_Forward = 0, //前进
        emBC_Back,         //后退
        emBC_Left,         //左转
        emBC_Right,        //右转

        emBC_Max,
    }

    [Serializable]
    public class ButtonData
    {
        public ButtonCode buttonCode;
        /// <summary>
        /// Stored as an int and cast back to KeyCode when queried; KeyCode.None means unbound.
        /// </summary>
        public int keyCode;
    }

    public InputType emInputType;
    /// <summary>
    /// The list below holds the same objects, so a key changed through either is seen by both.
    /// </summary>
    public Dictionary<ButtonCode, ButtonData> dicButtons = new Dictionary<ButtonCode, ButtonData>();
    [HideInInspector]
    public List<ButtonData> listSerializeButtonData = new List<ButtonData>();

    void Awake()
    {
        InputMgr.Instance = this;
        InitButtonData();
    }

	void Start ()
    {
	}
	
	void Update ()
    {
	}

    public void InitButtonData()
    {
        // Clearing first keeps repeated calls from throwing on duplicate keys in Dictionary.Add.
        dicButtons.Clear();

        // Covers every code below emBC_Max, so a button added to the enum before emBC_Max gets an
        // entry.
        for (int iIndex = 0; iIndex < (int)ButtonCode.emBC_Max; ++iIndex)
        {
            ButtonData pButtonData = new ButtonData();
            pButtonData.buttonCode = (ButtonCode)iIndex;
            pButtonData.keyCode = (int)KeyCode.None;
            dicButtons.Add(pButtonData.buttonCode, pButtonData);

            listSerializeButtonData.Add(pButtonData);
        }

        // Keys are bound only for the type set at this moment; changing emInputType later rebinds
        // nothing.
        if (emInputType == InputType.emIT_PC)
        {
            GetButtonData(ButtonCode.emBC_Forward).keyCode = (int)KeyCode.W;
            GetButtonData(ButtonCode.emBC_Back).keyCode = (int)KeyCode.S;
            GetButtonData(ButtonCode.emBC_Left).keyCode = (int)KeyCode.A;
            GetButtonData(ButtonCode.emBC_Right).keyCode = (int)KeyCode.D;
        }
    }

    public void AddNewButtonData(ButtonCode buttonCode)
    {
        // Guards Dictionary.Add, which throws on an existing key; codes added here do not go into
        // the serialized list.
        if (GetButtonData(buttonCode) == null)
        {
            ButtonData pButtonData = new ButtonData();
            pButtonData.buttonCode = buttonCode;
            pButtonData.keyCode = (int)KeyCode.None;
            dicButtons.Add(pButtonData.buttonCode, pButtonData);
        }
    }

    /// <summary>
    /// Returns null when the code has no entry.
    /// </summary>
    public ButtonData GetButtonData(ButtonCode buttonCode)
    {
        ButtonData pButtonData = null;
        if (dicButtons.TryGetValue(buttonCode, out pButtonData))
        {
        }

        return pButtonData;
    }

    public bool GetKeyDown(ButtonCode buttonCode, object objParam = null)
    {
        switch(emInputType)
        {
            case InputType.emIT_PC:
                // Needs an entry for the code; every code below emBC_Max has one after Awake.
                return Input.GetKeyDown((KeyCode)GetButtonData(buttonCode).keyCode);

            case InputType.emIT_Andriod:
                break;

            case InputType.emIT_IOS:
                break;

            case InputType.emIT_Max:
                break;

            default:
                break;
        }

        return false;
    }

    public bool GetKeyUp(ButtonCode buttonCode, object objParam = null)
    {
        switch (emInputType)
        {
            case InputType.emIT_PC:
                return Input.GetKeyUp((KeyCode)GetButtonData(buttonCode).keyCode);

            case InputType.emIT_Andriod:
                break;

            case InputType.emIT_IOS:
                break;

            case InputType.emIT_Max:
                break;

            default:
                break;
        }

        return false;
    }

    public bool GetKey(ButtonCode buttonCode, object objParam = null)
    {
        switch (emInputType)
        {
            case InputType.emIT_PC:
                return Input.GetKey((KeyCode)GetButtonData(buttonCode).keyCode);

            case InputType.emIT_Andriod:
                break;

            case InputType.emIT_IOS:
                break;

            case InputType.emIT_Max:
                break;

            default:
                break;
        }

        return false;
    }
}
