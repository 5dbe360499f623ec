/*
 * Keeps a player's collected photos as a growing list of PhotoCard entries, each pairing a texture
 * with its content type.
 */
using System.Collections.Generic;
using UnityEngine;


public class Album
{
    public List<PhotoCard> photocards;
    public Album()
    {
        photocards = new List<PhotoCard>();
    }

    public void AddPhoto(Texture2D photoTexture, PhotoCard.ImageContent _card)
    {
        PhotoCard photocard = new PhotoCard();
        photocard.imageTexture = photoTexture;
        photocard.imagecontent = _card;
        photocards.Add(photocard);
    }
}
