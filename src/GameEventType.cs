/// <summary>
/// String constants used as event keys, each holding exactly its own name as text, grouped roughly
/// into application lifecycle, login, logging, start-up progress display, language change,
/// keyboard, SDK info, screenshot, window open/close/show/hide stages, file writing and upload.
/// Because they are plain strings, any code comparing event keys compares this text, so changing a
/// value changes the key for every sender and listener that uses it. Names such as
/// WINDOW_LIEF_READY_CLOSE and WRITE_FILE_FROM_STEAMINGASSEET are spelled identically in their
/// values.
/// </summary>
public class GameEventType
{
	public const string GAME_UPDATE_ERROR = "GAME_UPDATE_ERROR";
	public const string GAME_SERVER_TIME_UPDATE = "GAME_SERVER_TIME_UPDATE"; 
	public const string APPLICATION_QUIT = "APPLICATION_QUIT";
	public const string APPLICATION_RESTART = "APPLICATION_RESTART";	
	public const string ON_APPLICATION_PAUSE = "ON_APPLICATION_PAUSE";	
	public const string START_GAME_LUA_MAIN = "START_GAME_LUA_MAIN";
	public const string LOGIN_COMPLETE = "LOGIN_COMPLETE";
	public const string LOG_WRITE = "LOG_WRITE";

	public const string INIT_GAME_START_PROGRESS = "INIT_GAME_START_PROGRESS";
	public const string UPDATE_GAME_START_PROGRESS = "UPDATE_GAME_START_PROGRESS";
	public const string DISABLE_GAME_START_PROGRESS = "DISABLE_GAME_START_PROGRESS";
	public const string UPDATE_GAME_START_PROGRESS_TIPS = "UPDATE_GAME_START_PROGRESS_TIPS";
	public const string START_GAME_START_PROGRESS_TIPS = "START_GAME_START_PROGRESS_TIPS";
	public const string CHANGE_LANGUAGE = "CHANGE_LANGUAGE";

	public const string KEYBOARD_STATUS_CHANGE = "KEYBOARD_STATUS_CHANGE";

	//sdk信息读取完毕，用于打点初始化赋值需求
	public const string SQ_SDK_INFO = "SQ_SDK_INFO";
	public const string SQ_SDK_INFO_ERROR = "SQ_SDK_INFO_ERROR";

	public const string SCREENSHOT_COMPLETE = "SCREENSHOT_COMPLETE";
	public const string WINDOW_LIFE_READY_OPEN = "WINDOW_LIFE_READY_OPEN";
	public const string WINDOW_OPEN = "WINDOW_OPEN";
	public const string WINDOW_LIEF_READY_CLOSE = "WINDOW_LIEF_READY_CLOSE";
	public const string WINDOW_CLOSE = "WINDOW_CLOSE";
	public const string WINDOW_SHOW = "WINDOW_SHOW";
	public const string WINDOW_HIDE = "WINDOW_HIDE";	

	public const string KEYBOARD_CLICK_EMOJI = "KEYBOARD_CLICK_EMOJI";
	public const string KEYBOARD_OPEN_CLOSE = "KEYBOARD_OPEN_CLOSE";

	public const string WRITE_FILE_FROM_STEAMINGASSEET = "WRITE_FILE_FROM_STEAMINGASSEET";

	public const string UPLOAD_INFO = "UPLOAD_INFO";
}
