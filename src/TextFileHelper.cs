/*
 * Reads and writes whole text files, logging and swallowing every exception, so writes report
 * false and reads return null. The IgnoreSuffix variants try the path with each ConfigFileExt
 * entry in order and use the first file that exists.
 */
using System;
using System.IO;
using UnityEngine;

public class TextFileHelper
{
    public TextFileHelper()
    {
    }

    static public bool SaveTextToFile(string _filePath, string _text)
    {
        bool result = false;

        FileStream fs = null;
        TextWriter textw = null;

        try
        {
            // 检查目录是否存在
            string _dir = Path.GetDirectoryName(_filePath);
            // Missing parent directories are created first so that File.Open does not fail on
            // them.
            if (!Directory.Exists(_dir))
            {
                Directory.CreateDirectory(_dir);
                Debug.LogWarning("目录:" + _dir + " 不存在,尝试新建目录!");
            }
            // OpenOrCreate plus SetLength(0) empties an existing file, so shorter text leaves no
            // old bytes behind.
            fs = File.Open(_filePath, FileMode.OpenOrCreate);
            fs.SetLength(0);
            // StreamWriter on a stream writes UTF-8.
            textw = new StreamWriter(fs);
            textw.Write(_text);

            // 清理资源
            if (textw != null)
            {
                // Closing the writer flushes its buffered text to the file before result is set.
                textw.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }

            // 写入完毕
            result = true;
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
            Debug.LogError("SaveTextToFile ERROR:" + _filePath);

            if (textw != null)
            {
                textw.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }

        return result;
    }
    static public string ReadTextFromFile(string _filePath)
    {
        string filecontent = null;
        FileStream fs = null;
        TextReader textr = null;

        try
        {
            // OpenOrCreate creates a missing file, so a missing path yields an empty string rather
            // than null; null comes only from an exception.
            fs = File.Open(_filePath, FileMode.OpenOrCreate);
            textr = new StreamReader(fs);
            filecontent = textr.ReadToEnd();

            // 清理资源
            if (textr != null)
            {
                textr.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }
        catch (Exception ex)
        {
            Debug.Log(ex);
            Debug.LogError("ReadTextToFile ERROR:" + _filePath);

            if (textr != null)
            {
                textr.Close();
            }
            if (fs != null)
            {
                fs.Close();
            }
        }

        return filecontent;
    }

	/// <summary>
	/// Order decides precedence: if both name.txt and name.json exist, name.txt is used, and the
	/// empty entry, tried last, matches the path exactly as given.
	/// </summary>
	static readonly string[] ConfigFileExt = {
		".txt",
		".xml",
		".json",
        ".lua",
        "",
	};

	static public string ReadTextFromFileIgnoreSuffix(string _filePath)
	{
		string filecontent = null;
		FileStream fs = null;
		TextReader textr = null;

		try
		{
			foreach (var ext in ConfigFileExt) 
			{
                var filePathWithExt = _filePath + ext;
                if (File.Exists(filePathWithExt)) 
                {
                    fs = File.Open(filePathWithExt, FileMode.OpenOrCreate);
                    break;
                }
			}
			

			// If no candidate is found, fs stays null and so does the result.
			if (fs != null) 
			{
                textr = new StreamReader(fs);
                filecontent = textr.ReadToEnd();
			}
			
			// 清理资源
			if (textr != null) 
			{
				textr.Close();
			}
			if (fs != null) 
			{
				fs.Close();
			}
		}
		catch (Exception ex)
		{
			Debug.LogException(ex);

			if (textr != null)
			{
				textr.Close();
			}
			if (fs != null)
			{
				fs.Close();
			}
		}

		return filecontent;
	}


	static public bool IsFileExist(string filePath)
	{
		return File.Exists(filePath);
	}

	static public bool IsFileExistIgnoreSuffix(string filePath)
	{
		bool flag = false;
		
		// Uses the same candidate order as ReadTextFromFileIgnoreSuffix and stops at the first
		// match.
		foreach (var ext in ConfigFileExt) 
		{
			var filePathWithExt = filePath + ext;
			if (File.Exists(filePathWithExt)) 
			{
				flag = true;
				break;
			}
		}
		
		return flag;
	}
}
