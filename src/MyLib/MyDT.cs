namespace MyLib.MyDT
{
    /// <summary>
    /// Where a BtnMng sends its function call when clicked.
    /// </summary>
    public enum EnumBtnTarget
    {
        AppManager,
        SceneManager,
        SocialManager,
        Other,
        Self,
        Parrent,
        BgScript
    }
}

namespace MyDT
{
    /// <summary>
    /// For the files that write MyDT.EnumBtnTarget.X with only "using MyLib;", which imports no
    /// namespace: the same value as MyLib.MyDT.EnumBtnTarget.X. Only the member they use.
    /// </summary>
    public static class EnumBtnTarget
    {
        public const MyLib.MyDT.EnumBtnTarget SceneManager = MyLib.MyDT.EnumBtnTarget.SceneManager;
    }
}

/// <summary>
/// Kind of a registered sound; NoType (0) means "no kind", so AudioManager's stop and destroy by
/// kind treat it as "all".
/// </summary>
public enum enumSoundType
{
    NoType = 0,
    BGM,
    SE
}
