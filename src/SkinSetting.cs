using System;
using Evmevan;

/// <summary>
/// The Spine skin an object wears in one language.
/// </summary>
[Serializable]
public class SkinSetting
{
    public LanguageCode code;
    public string skinName;
}
