/*
 * Drives a pooled popup in two modes. The info overload only fills the text and icon, and Confirm
 * or Cancel then just close the popup. The callback overloads start waitForConfirm, which waits
 * each frame while flag is set. Confirm or Cancel record the answer and clear flag, after which
 * the coroutine calls the callback with that answer and returns the popup to the pool.
 * ResetToDefaults puts the text, flags, callback, title and icon back to their blank state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIPopUpHelper : MonoBehaviour, IResetToDefaults
{
    public Text InfoText;
    public Text PopUpTitle;
    public Image OptionalIcon;

    /// <summary>
    /// True only while waitForConfirm is waiting for an answer; it decides how Confirm and Cancel
    /// behave.
    /// </summary>
    bool flag = false;
    bool isConfirm = false;

    System.Action<bool> confirmCallback;

    string defaultTitle = "Are You Sure?";

    public void Initialize(string InfoMessage, string iconID="")
    {
        InfoText.text = InfoMessage;

        if (OptionalIcon != null)
        {
            OptionalIcon.sprite = VELTEREL_WB_Singleton<SpritesManager>.Instance.GetUIIconFor(iconID);
        }
        
    }

    public void Initialize(string message, System.Action<bool> onConfirmAction)
    {
        confirmCallback = onConfirmAction;
        InfoText.text = message;
        // The coroutine keeps the popup open until Confirm or Cancel clears flag.
        StartCoroutine(waitForConfirm());
    }

    public void Initialize(string message, string title, System.Action<bool> onConfirmAction)
    {
        if(PopUpTitle != null)
        {
            PopUpTitle.text = title;
        }
       
        Initialize(message, onConfirmAction);
    }

    public void Initialize(string message, string title, System.Action<bool> onConfirmAction,string iconID)
    {
        if (PopUpTitle != null)
        {
            PopUpTitle.text = title;
        }

        if (OptionalIcon != null)
        {
            OptionalIcon.sprite = VELTEREL_WB_Singleton<SpritesManager>.Instance.GetUIIconFor(iconID);
        }

        Initialize(message, onConfirmAction);
    }

    IEnumerator waitForConfirm()
    {
        flag = true;

        while(flag)
        {
            yield return null;
        }

        // Runs once per answered popup, with true after Confirm and false after Cancel.
        confirmCallback(isConfirm);

        CloseMenu();

    }

    public void Confirm()
    {
        if (flag)
        {
            isConfirm = true;
            flag = false;
        }
        else
        {
            isConfirm = true;
            CloseMenu();
        }
    }

    public void Cancel()
    {
        if (flag)
        {
            isConfirm = false;
            flag = false;
        }
        else
        {
            isConfirm = true;
            CloseMenu();
        }
    }

    /// <summary>
    /// Alias for Confirm, for buttons wired to an OK action.
    /// </summary>
    public void Ok()
    {
        Confirm();
    }

    public void CloseMenu()
    {
        VELTEREL_WB_Singleton<ObjectPool>.Instance.ReturnItemToPool(this.gameObject);
    }

    public void ResetToDefaults()
    {
        InfoText.text = string.Empty;
        isConfirm = false;
        flag = false;
        confirmCallback = null;

        if(PopUpTitle != null)
        {
            PopUpTitle.text = defaultTitle;
        }

        if (OptionalIcon != null)
        {
            OptionalIcon.sprite = VELTEREL_WB_Singleton<SpritesManager>.Instance.GetEmptySprite();
        }
    }
}
