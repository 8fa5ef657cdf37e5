/*
 * Static string codes for kinds of report records, one field per kind.
 */
using UnityEngine;

public class BigDataType {

	public static string DEVICE_INFO = "1";
	public static string PING_TIME = "81";
    public static string DECOMPRESS_START = "10";
    public static string DECOMPRESS_END = "11";
    public static string SCENE_CHANGE_TIME = "12";

}
