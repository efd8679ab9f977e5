/*
 * Carries three values for an image: a source string, a flag asking for a gray bitmap and an
 * integer image type. The constructor's optional arguments default them to null, false and 0, and
 * the properties read and write the fields with no checks.
 */
using UnityEngine;

public class ImageURL
{
    private string _URL;
    private bool _ToGrayBitmap;
    private int _ImageType;

    public ImageURL( string value = null, bool toGrayBitmap = false, int imageType = 0 )
    {
        this._URL = value;
        this._ToGrayBitmap = toGrayBitmap;
        this._ImageType = imageType;
    }

    public string ImageSource
    {
        get
        {
            return this._URL;
        }
        set
        {
            this._URL = value;
        }
    }

    public bool ToGrayBitmap
    {
        get
        {
            return this._ToGrayBitmap;
        }
        set
        {
            this._ToGrayBitmap = value;
        }
    }

    public int ImageType
    {
        get
        {
            return this._ImageType;
        }
        set
        {
            this._ImageType = value;
        }
    }
}
