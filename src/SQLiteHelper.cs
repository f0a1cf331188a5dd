using System;
using System.Collections.Generic;
using BDFramework;
using Mono.Data.Sqlite;
using UnityEngine;

/// <summary>
/// 数据库帮助类: opens the calendar database that DBLoader keeps in the persistent data folder
/// (hotfix/WanNianLiData.wnl) and runs DbData's queries on it. The callers give the conditions'
/// values as SQL literals, quoted and escaped by them; they are put in as given.
/// </summary>
public class SQLiteHelper : IDisposable
{
    private SqliteConnection dbConnection;
    private SqliteCommand dbCommand;
    private SqliteDataReader dataReader;

    public SQLiteHelper()
    {
        string extra = string.IsNullOrEmpty(BDLauncher.LoadDllExtraPath) ? "" : BDLauncher.LoadDllExtraPath + "/";
        dbConnection = new SqliteConnection("Data Source=" + Application.persistentDataPath + "/hotfix/" + extra + "WanNianLiData.wnl");
        dbConnection.Open();
    }

    /// <summary>
    /// 执行SQL命令
    /// </summary>
    public SqliteDataReader ExecuteQuery(string queryString)
    {
        if (dataReader != null)
        {
            dataReader.Close();
        }
        dbCommand = dbConnection.CreateCommand();
        dbCommand.CommandText = queryString;
        dataReader = dbCommand.ExecuteReader();
        return dataReader;
    }

    /// <summary>
    /// 读取整张数据表
    /// </summary>
    public SqliteDataReader ReadFullTable(string tableName)
    {
        return ExecuteQuery("SELECT * FROM " + tableName);
    }

    /// <summary>
    /// 向指定数据表中插入数据, the values in the table's column order
    /// </summary>
    public SqliteDataReader InsertValues(string tableName, string[] values)
    {
        return ExecuteQuery("INSERT INTO " + tableName + " VALUES (" + string.Join(", ", values) + ")");
    }

    /// <summary>
    /// 读取数据表: SELECT items FROM table WHERE col0 op0 value0 AND col1 op1 value1 ...
    /// </summary>
    public SqliteDataReader ReadTable(string tableName, string[] items, string[] colNames, string[] operations, string[] colValues)
    {
        List<string> conditions = new List<string>();
        for (int i = 0; i < colNames.Length; i++)
        {
            conditions.Add(colNames[i] + " " + operations[i] + " " + colValues[i]);
        }
        return ExecuteQuery("SELECT " + string.Join(", ", items) + " FROM " + tableName + " WHERE " + string.Join(" AND ", conditions));
    }

    public void Dispose()
    {
        if (dataReader != null)
        {
            dataReader.Close();
            dataReader = null;
        }
        if (dbCommand != null)
        {
            dbCommand.Dispose();
            dbCommand = null;
        }
        if (dbConnection != null)
        {
            dbConnection.Close();
            dbConnection.Dispose();
            dbConnection = null;
        }
    }
}
