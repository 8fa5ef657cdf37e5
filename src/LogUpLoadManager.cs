/*
 * Sends game logs and device info to HTTP endpoints from coroutines started on
 * AssetManager.gameStartMono. UpLoadLog encodes the log as UTF-8, deflates it through
 * compressBytes and starts UpLoad, which posts it as a form file with the user id, device string,
 * timestamp and platform code. It also hands the raw log to BuglyAgent. UpLoadInfo posts a
 * caller-built form after adding the hardware id. Both coroutines poll until the request ends and
 * only log errors.
 */
using UnityEngine;
using System.Collections;
using GameFrameWork;
using System.IO;
using zlib;
using System.Text;
using System;
public class LogUpLoadManager {
	public static readonly LogUpLoadManager instance = new LogUpLoadManager ();

	public string infoUrl =  "http://bugreport.example/fairy/deviceReport.php";//游戏信息接口
	public string logUrl =  "http://bugreport.example/fairy/report.php";//游戏日志接口

	private LogUpLoadManager ()
	{
	}

	/// <summary>
	/// Copies in chunks of up to 2000 bytes until Read returns 0, then flushes the output; a
	/// 4500-byte input is written as 2000, 2000 and 500 bytes.
	/// </summary>
	public static void CopyStream(System.IO.Stream input, System.IO.Stream output)
	{
		byte[] buffer = new byte[2000]; 
		int len; 
		while((len = input.Read(buffer, 0, 2000)) > 0) 
		{ 
			output.Write(buffer, 0, len); 
		} 
		output.Flush(); 
	}
    private static byte[] compressBytes(byte[] sourceByte)
    {
        MemoryStream msSource = new MemoryStream(sourceByte);

        // Create the compressed stream.
        System.IO.Stream outFile = compressStream(msSource);
        // Copy the stream into a byte array.
        byte[] destyBytes = new byte[outFile.Length];
        // compressStream returns the stream positioned at its end, so it is rewound before
        // reading; the buffer is sized from the whole stream length.
        outFile.Position = 0;
        outFile.Read(destyBytes, 0, destyBytes.Length);
        outFile.Close();
        msSource.Close();
        return destyBytes;
    }

    private static byte[] deCompressBytes(byte[] sourceByte)
    {
        MemoryStream msSource = new MemoryStream(sourceByte);

        // Create the decompressed stream.
        System.IO.Stream outFile = deCompressStream(msSource);
        // Copy the stream into a byte array.
        byte[] destyBytes = new byte[outFile.Length];
        outFile.Position = 0;
        outFile.Read(destyBytes, 0, destyBytes.Length);
        outFile.Close();
        msSource.Close();
        return destyBytes;
    }
    private static System.IO.Stream compressStream(System.IO.Stream sourceStream)
    {
        MemoryStream outFile = new MemoryStream();
        ZOutputStream outZStream = new ZOutputStream(outFile, zlibConst.Z_DEFAULT_COMPRESSION);
        CopyStream(sourceStream, outZStream);
        // finish writes the remaining deflate output into outFile, so the length the caller reads
        // includes the end of the compressed stream.
        outZStream.finish();
        return outFile;
    }
    private static System.IO.Stream deCompressStream(System.IO.Stream sourceStream)
    {
        MemoryStream outFile = new MemoryStream();
        // Built without a compression level, unlike compressStream; with zlib's ZOutputStream this
        // constructor inflates the data written to it.
        ZOutputStream outZStream = new ZOutputStream(outFile);
        CopyStream(sourceStream, outZStream);
        outZStream.finish();
        return outFile;
    }
	public static string GetNowTime ()
	{
		// Milliseconds since the Unix epoch in UTC, as a decimal string; 1.5 seconds past the
		// epoch gives "1500".
		return 	Convert.ToInt64 (( DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalMilliseconds).ToString();
	}

	//上传
	public void UpLoadLog(string url, string id, string date, string log ,string keyStr = ""){
		if (string.IsNullOrEmpty (url)) {
			return;
		}
		if(string.IsNullOrEmpty(id)){
			return;
		}
		if(string.IsNullOrEmpty(date)){
			return;
		}
		if(string.IsNullOrEmpty(log)){
			return;
		}
		
		// All four arguments must be non-empty or nothing is sent, yet the caller's date is then
		// replaced by the current epoch milliseconds.
		date = GetNowTime();
		try{
			byte[] bodyBytes = System.Text.Encoding.UTF8.GetBytes(log);
            byte[] destBytes = compressBytes(bodyBytes);
			
            AssetManager.gameStartMono.StartCoroutine(UpLoad(url, id, date, destBytes));
            // An exception from encoding, compression, starting the coroutine or reporting is
            // swallowed, so callers get no failure signal. BuglyAgent receives the uncompressed
            // text.
            BuglyAgent.ReportException(id,date,log);
		}catch(System.Exception){
		}
		
	}
	private IEnumerator UpLoad(string url, string id, string date, byte[] logByte){
		WWWForm newForm = new WWWForm ();
        System.Text.StringBuilder sb = new StringBuilder();
        sb.Append(SystemInfo.deviceModel);
        sb.Append("|");
        sb.Append(SystemInfo.deviceName);
        sb.Append("-");
        sb.Append(SystemInfo.graphicsDeviceName);
        string dateTime = System.DateTime.Now.ToString("yyyy-MM-dd");
		newForm.AddField ("userId", id);
		newForm.AddField ("phoneInfo", sb.ToString());
		newForm.AddField ("time", date);
        // The file name uses the local calendar day while the time field holds UTC milliseconds;
        // id 42 gives a name of the form 42_yyyy-MM-dd.log.
        newForm.AddBinaryData("log", logByte, id + "_" + dateTime + ".log");//二进制上传
        newForm.AddField("platform", PlatformManager.instance.loginType);
		WWW www = new WWW (url, newForm);
		// Polls once per frame until the request completes; an error is only logged and never
		// retried.
		while (!www.isDone) {
			yield return new WaitForEndOfFrame();
		}
		
		if (www.error != null) {
			GameFrameWork.LogManager.instance.LogNormal("上报日志接口UpLoad：" + www.error); 
		}
        
	}


    /// <summary>
    /// 上传游戏的一些信息
    /// </summary>
    /// <param name="url">URL.</param>
    /// <param name="newForm">New form.</param>
    public void UpLoadInfo(string url, WWWForm newForm){
        if (string.IsNullOrEmpty(url))
        {
            return;
        }
        AssetManager.gameStartMono.StartCoroutine(WWWUpLoadInfo(url, newForm));
    }

    private IEnumerator WWWUpLoadInfo(string url, WWWForm newForm)
    {
        // The cached hardware id is added as uuid to every info form, so callers need not add it
        // themselves.
        string id = PlatformManager.instance.getHardWareUniqueCode;
        newForm.AddField("uuid", id);
        WWW www = new WWW(url, newForm);
        while (!www.isDone)
        {
            yield return new WaitForEndOfFrame();
        }

        if (www.error != null)
        {
            LogManager.instance.LogNormal("上报信息接口WWWUpLoadInfo：" + www.error);
        }
    }
}
