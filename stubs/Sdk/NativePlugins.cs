// Stand-in for VoxelBusters Native Plugins' sharing (VoxelBusters.NativePlugins): no share view; ShowView
// logs the text and the attached image size and calls back CLOSED.
using System;
using UnityEngine;

namespace VoxelBusters.NativePlugins
{
    public enum eShareResult { CLOSED }

    public class ShareSheet
    {
        public string Text { get; set; }
        internal Texture2D image;

        public void AttachImage(Texture2D texture)
        {
            image = texture;
        }
    }

    public class UI
    {
        public void SetPopoverPointAtLastTouchPosition()
        {
            Debug.Log("Share: popover at last touch position");
        }
    }

    public class Sharing
    {
        public void ShowView(ShareSheet sheet, Action<eShareResult> onCompletion)
        {
            string image = sheet.image == null ? "none" : sheet.image.width + "x" + sheet.image.height;
            Debug.Log("Share: text='" + sheet.Text + "' image=" + image);
            if (onCompletion != null)
                onCompletion(eShareResult.CLOSED);
        }
    }

    public static class NPBinding
    {
        public static readonly UI UI = new UI();
        public static readonly Sharing Sharing = new Sharing();
    }
}
