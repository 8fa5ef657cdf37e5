// The project's own video player: only BindCustom names it, and nothing in the repo shows members of its own,
// so it is the Easy Movie Texture plug-in's MediaPlayerCtrl as is (a component Lua can add, find and drive).
public class CustomMediaPlayerCtrl : MediaPlayerCtrl
{
}
