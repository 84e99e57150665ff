/*
 * Holds one talk display's objects: GameObject fields alongside UISprite and UILabel fields, all
 * null at first and none set by this class.
 */
using UnityEngine;

public class TalkObj
{
    public GameObject goParrent = null;
    public GameObject goFullLabel = null;
    public GameObject goFullBodyBase = null;
    public UISprite uisFullBodyBase = null;
    public GameObject goFullBodyFace = null;
    public UISprite uisFullBodyFace = null;
    public GameObject goFaceLabel = null;
    public UILabel uilFaceLabel = null;
    public GameObject goFaceIconBase = null;
    public UISprite uisFaceIconBase = null;
    public GameObject goFaceIconFace = null;
    public UISprite uisFaceIconFace = null;
          
}
