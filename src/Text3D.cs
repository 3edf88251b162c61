/*
 * A floating text popup: Init sets the message and size, and raises the text by yDelta over 0.75
 * seconds. At the same time it fades the alpha from 1 to 0.5, then returns the object to the pool.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Text3D : MonoBehaviour
{
    public TextMeshPro textMesh;

    /// <summary>
    /// Initialize the text; set message and font size
    /// </summary>
	public void Init (string msg, float fontSize, float yDelta = 0.5f)
    {
        // The colour is reset to opaque white because a pooled instance keeps the 0.5 alpha from
        // its previous use.
        textMesh.color = Color.white;
        textMesh.text = msg;
        textMesh.fontSize = fontSize;
        LeanTween.moveLocalY(gameObject, transform.localPosition.y + yDelta, 0.75f).setEase(LeanTweenType.easeOutCubic);
        LeanTween.value(gameObject, 1f, 0.5f, 0.75f).setOnUpdate((float val) =>
        {
            Color tempCol = textMesh.color;
            tempCol.a = val;
            textMesh.color = tempCol;
        }).setOnComplete(()=> { ObjectPool.Instance.ReturnItemToPool(gameObject); });
    }
}
