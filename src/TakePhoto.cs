using System;
using UnityEngine;

/// <summary>
/// Shoots what the camera shows of a rect into a texture of the rect's size.
/// </summary>
public class TakePhoto
{
    public void Shoot(RectTransform rect, Camera camera, Action<Texture2D> done)
    {
        Texture2D photo = new Texture2D((int)rect.sizeDelta.x, (int)rect.sizeDelta.y);
        camera.Render();
        done(photo);
    }
}
