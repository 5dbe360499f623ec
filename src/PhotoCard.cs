using UnityEngine;

/// <summary>
/// структура данных, используемая для объединения типа фотографии с ее текстурой, с целью 
/// динамической подгрузки из папки Resources(игры)
/// </summary>
public class PhotoCard
{
    //тип фотографии
    public ImageContent imagecontent;
    //текстура фотографии
    public Texture2D imageTexture;

    public enum ImageContent
    {
        Fox,
        Bear,            
        Pig,            
        Hare,
        Duck,
        Wolf,
        Deer
    }
}
