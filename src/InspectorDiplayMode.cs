/// <summary>
/// When an inspector attribute shows its member. Names that mean the same share a value.
/// </summary>
public enum InspectorDiplayMode
{
    Normal = 0,
    Always = Normal,
    Expand = 1,
    Disable = 2,
    DisplayOnly = Disable,
    Editor = 3,
    Edit = Editor,
    EditorOnly = Editor,
    ShowWhenEditor = Editor,
    Runtime = 4,
    Play = Runtime,
    PlayMode = Runtime,
    PlayModeOnly = Runtime,
    PlayingOnly = Runtime,
    Player = Runtime
}
