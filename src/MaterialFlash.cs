/*
 * Renderers blink between flashMat and normalMat re-tinted with the current palette color, while
 * ChangeColor picks a random tint. OnEnable resets the MeshRenderers and the index to white, and
 * Flash ignores calls while a blink sequence runs.
 */
using UnityEngine;
using System.Collections;

public class MaterialFlash : MonoBehaviour
{
    public MeshRenderer[] myRender;
    public SkinnedMeshRenderer[] skinRender;

    public Material flashMat;
    public Material normalMat;

    bool _isFlash;

    int colorIndex;
    Color[] color = new Color[] { Color.white,Color.red,Color.blue, Color.green, Color.magenta };

    void OnEnable()
    {
        _isFlash = false;
        colorIndex = 0;
        for (int i = 0; i < myRender.Length; i++)
        {
            myRender[i].material = normalMat;
        }
    }

    public void ChangeColor()
    {
        // The int overload excludes the maximum, so the index is 1 to 3: red, blue or green.
        colorIndex = Random.Range(1, 4);
        for (int i = 0; i < skinRender.Length; i++)
        {
            skinRender[i].material.color = color[colorIndex];
        }

        for (int i = 0; i < myRender.Length; i++)
        {
            myRender[i].material.color = color[colorIndex];
        }
    }

    public void Flash(int count)
    {
        if (!_isFlash)
        {
            _isFlash = true;
            StartCoroutine(FlashChange(count));
        }
    }

    /// <summary>
    /// Each cycle shows flashMat for 0.1 s and the tinted normal material for 0.01 s. A count of 3
    /// takes about 0.33 s of scaled time, and a count of 0 or less only clears _isFlash.
    /// </summary>
    IEnumerator FlashChange(int count)
    {
        int k = 0;
        while (k < count)
        {
            for (int i = 0; i < skinRender.Length; i++)
            {
                skinRender[i].material = flashMat;
            }
            for (int i = 0; i < myRender.Length; i++)
            {
                myRender[i].material = flashMat;
            }
            yield return new WaitForSeconds(0.1f);
            for (int i = 0; i < skinRender.Length; i++)
            {
                skinRender[i].material = normalMat;
                skinRender[i].material.color = color[colorIndex];
            }
            for (int i = 0; i < myRender.Length; i++)
            {
                myRender[i].material = normalMat;
                myRender[i].material.color = color[colorIndex];
            }
            yield return new WaitForSeconds(0.01f);
            k++;
        }
        _isFlash = false;
    }
}
