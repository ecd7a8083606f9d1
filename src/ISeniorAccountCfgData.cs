/*
 * Declares access to senior account configuration items, either one by index or all as a list.
 */
using System.Collections.Generic;
using UnityEngine;

public interface ISeniorAccountCfgData : ICfgData
{
    SeniorAccountItem GetSeniorAccountItem(int index);

    List<SeniorAccountItem> GetAllSeniorAccountItem();
}
