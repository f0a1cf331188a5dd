using BDFramework.UI;
using BDFramework.Parse;
using BDFramework.ScreenView;
using BDFramework.Sql;

using BDFramework.Table;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
 
/// <summary>
/// Empty class with no members.
/// </summary>
public class BaseData
{
}
