/*
 * Shows one content object on an inner canvas. Setting Content clears the canvas and adds the
 * value cast to GameObject, so a value that is not a GameObject is passed as null.
 */
using AldaRix.GameFramework;
using AldaRix.GameFramework.Logic;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Logic;

public class ContentPresenter : SpriteSL
{
    public object _Content;
    public SpriteSL _Canvas = new SpriteSL();

    public object Content
    {
        set
        {
            _Content = value;
            _Canvas.Clear();
            _Canvas.Add(_Content as UnityEngine.GameObject);
        }
    }

    public SpriteSL getCanvas()
    {
        return this._Canvas;
    }
    
}
