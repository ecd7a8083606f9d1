/*
 * Builds a keyed bag of command parameters for one identifier. When a stream for that identifier
 * is already cached in CommandProcessor, CreateParam returns that same instance and writes the new
 * pairs into it, so earlier keys survive unless they are overwritten.
 */
using System.Collections.Generic;
using UnityEngine;

public class CommandStream
{
    private Dictionary<string, object> Param = new Dictionary<string, object>();
    public string identifier = "None";
    /// <summary>
    /// 构造函数，生成
    /// </summary>
    /// <param name="identifier">标识符 用于作为指令操作对象的标识符</param>
    private CommandStream(string identifier)
    {
        this.identifier = identifier;
    }
    /// <summary>
    /// 创建新的数据流、或者返回一个已经存在的在指令处理器中的数据流，随后的参数将会覆盖已存在数据流的参数
    /// </summary>
    /// <param name="identifier">标识符 用于作为指令操作对象的标识符</param>
    /// <param name="param">可变长度参数 参数格式 string key, object value……</param>
    /// <returns></returns>
    public  static CommandStream CreateParam(string identifier, params object[] param)
    {
        CommandStream CS = GetCache(identifier);
        string key = string.Empty;
        object value;
        int len = param.Length;
        // Drops a trailing unpaired argument. For example, with 5 args len % 2 is 1, so _len is 4
        // and only two pairs are read.
        int _len = len-len % 2;
        for (int i = 0; i < _len; i++)
        {
            if (i % 2 == 0)
                key = (string)param[i];
            else
            {
                value = param[i];
                if (!CS.Param.ContainsKey(key))
                    CS.Param.Add(key, value);
                else
                    CS.Param[key] = value;
            }
        }
   
        return CS;
    }

    /// <summary>
    /// Returns the instance cached in ParamCollections, so changing it also changes the cached
    /// stream before Execute is called.
    /// </summary>
    private static CommandStream GetCache(string identifier)
    {
        if (CommandProcessor.ParamCollections.ContainsKey(identifier))
        {
            return CommandProcessor.ParamCollections[identifier];
        }
        return new CommandStream(identifier);
    }

    public object this[string str]
    {
        get
        {
            // A missing key and a key stored with a null value both read as null.
            if (Param.ContainsKey(str))
                return Param[str];
            else return null;
        }
    }
}
