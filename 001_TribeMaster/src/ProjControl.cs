/*
 * A singleton that, at Start, saves the icon sprite's texture as icon.png under the storage path
 * if that file is missing. IconPath yields empty until the file exists.
 */
using UnityEngine;
using System.IO;

public class ProjControl : MonoBehaviour
{
    public static ProjControl Instance;

    public Sprite ProjIcon;

    private string _icon_path;
    public string IconPath
    {
        get
        {
            if (!File.Exists(_icon_path))
                return string.Empty;
            return _icon_path;
        }
    }

    void Awake()
    {
        Instance = this;

        _icon_path = StorageTool.SavePath() + "icon.png";
    }

    void Start()
    {
        if( !File.Exists( _icon_path ) )
            StorageTool.SavePngCopy(_icon_path, ProjIcon.texture);
    }
}
