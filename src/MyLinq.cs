/*
 * Extension methods over any sequence that filter, count, find the largest or smallest selected
 * number, and sort into a new list. MyOrderBy and MyOrderByDescending copy the input and sort it
 * with NewSort. NewSort compares by the runtime type of the selected key, and for other key types
 * walks the key's public properties in turn. Descending order reuses the ascending comparison and
 * flips its sign. MyKeyValue is a plain settable key and value pair.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class MyLinq
{
    /// <summary>
    /// 符合條件
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="ylist"></param>
    /// <param name="func"></param>
    /// <returns></returns>
    public static List<T> MyWhere<T>(this IEnumerable<T> ylist, Func<T, bool> func)
    {
        List<T> lists = new List<T>();
        foreach (T y in ylist)
        {
            if (func(y))
            {
                lists.Add(y);
            }
        }
        return lists;
    }

    /// <summary>
    /// 排序(小到大)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="lists"></param>
    /// <param name="func"></param>
    /// <returns></returns>
    public static List<T> MyOrderBy<T>(this IEnumerable<T> lists, Func<T, object> func, List<string> OrderByDescList = null)
    {
        List<T> Datalist = new List<T>();
        // A null source gives an empty list instead of throwing.
        if (lists != null)
        {
            Datalist.AddRange(lists);

            // List.Sort is not stable, so items whose keys compare equal may end up in a different
            // relative order than in the input.
            Datalist.Sort(delegate (T X, T Y)
            {
                // Passing true keeps the ascending sign; OrderByDescList only reverses the named
                // properties inside a composite key.
                return NewSort(func, X, Y, true, OrderByDescList);
            });
        }
        else
        {
            Datalist = new List<T>();
        }

        return Datalist;
    }

    /// <summary>
    /// 排序(大到小)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="lists"></param>
    /// <param name="func"></param>
    /// <returns></returns>
    public static List<T> MyOrderByDescending<T>(this IEnumerable<T> lists, Func<T, object> func, List<string> OrderByList = null)
    {
        List<T> Datalist = new List<T>();
        if (lists != null)
        {
            Datalist.AddRange(lists);

            Datalist.Sort(delegate (T X, T Y)
            {
                // Passing false flips the final sign. A property named in OrderByList is flipped
                // twice, once inside NewSort and once here, so it ends up ascending.
                return NewSort(func, X, Y, false, OrderByList);
            });
        }
        else
        {
            Datalist = new List<T>();
        }

        return Datalist;
    }

    /// <summary>
    /// OrderBy、OrderByDescending的比對方式(千呼萬喚始出來)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="func"></param>
    /// <param name="X"></param>
    /// <param name="Y"></param>
    /// <param name="ACE"></param>t
    /// <param name="OrderByDescList"></param>要OrderBy排序清單裡面的項目
    /// <returns></returns>
    static int NewSort<T>(Func<T, object> func, T X, T Y, bool ACE, List<string> OrderByDescList = null)
    {
        int result = 0;
        object X_value = func(X);
        object Y_value = func(Y);
        //是甚麼類型就用甚麼方法比較
        if (X_value == null || Y_value == null)
        {
            // Null sorts before any value and two nulls are equal: (null, 3) gives -1 and (3,
            // null) gives 1.
            result = X_value == null ? (Y_value == null ? 0 : -1) : 1;
        }
        else if (typeof(string) == X_value.GetType())
        {
            // String.Compare without options uses the current culture's rules, not ordinal order.
            result = String.Compare(X_value.ToString(), Y_value.ToString());
        }
        else if (typeof(DateTime) == X_value.GetType())
        {
            result = DateTime.Compare(Convert.ToDateTime(X_value), Convert.ToDateTime(Y_value));
        }
        else if (typeof(bool) == X_value.GetType())
        {
            result = Convert.ToBoolean(X_value).CompareTo(Convert.ToBoolean(Y_value));
        }
        else if (typeof(int) == X_value.GetType())
        {
            Int32 x = Convert.ToInt32(X_value);
            result = x.CompareTo(Convert.ToInt32(Y_value));
        }
        else if (typeof(decimal) == X_value.GetType() || typeof(float) == X_value.GetType() || typeof(double) == X_value.GetType())
        {
            // Float and double are converted to decimal so all three compare the same way.
            // Convert.ToDecimal throws OverflowException for NaN, infinity or values outside
            // decimal's range.
            result = Decimal.Compare(Convert.ToDecimal(X_value), Convert.ToDecimal(Y_value));
        }
        else
        {
            #region 不知道是甚麼類型 只好使用反射偵測 (緩緩將衣帶解)
            // Composite keys such as anonymous types are compared one public property at a time,
            // in the order GetProperties returns them, until one differs.
            var XType = X_value.GetType();
            PropertyInfo[] properties = XType.GetProperties();
            foreach (PropertyInfo TypeInfo in properties)
            {
                object X_cell = TypeInfo.GetValue(X_value, null);
                object Y_cell = TypeInfo.GetValue(Y_value, null);

                //依類型比較比對
                if (X_cell == null || Y_cell == null)
                {
                    result = X_cell == null ? (Y_cell == null ? 0 : -1) : 1;
                }
                else if (typeof(string) == X_cell.GetType())
                {


                    result = String.Compare(X_cell.ToString(), Y_cell.ToString());
                }
                else if (typeof(DateTime) == X_cell.GetType())
                {


                    result = DateTime.Compare(Convert.ToDateTime(X_cell), Convert.ToDateTime(Y_cell));
                }
                else if (typeof(bool) == X_cell.GetType())
                {


                    result = Convert.ToBoolean(X_cell).CompareTo(Convert.ToBoolean(Y_cell));
                }
                else if (typeof(int) == X_cell.GetType())
                {


                    result = Convert.ToInt32(X_cell).CompareTo(Convert.ToInt32(Y_cell));
                }
                else if (typeof(decimal) == X_cell.GetType() || typeof(float) == X_cell.GetType() || typeof(double) == X_cell.GetType())
                {                   
                    result = Decimal.Compare(Convert.ToDecimal(X_cell), Convert.ToDecimal(Y_cell));
                }

                //比較完成結果是一樣(=0)的話 就跳到欄位清單裡面的下一個欄位做比較 
                if (result != 0)
                {
                    //清單內有欄位的話 =0(x=y)那就要在這裡判斷是不是有在要做OrderBy且是Desc的了 
                    //c#的OrderBy和OrderByDescending比對的結果並不會反向 所以要在這裡反向比較Desc項目
                    if (OrderByDescList != null && OrderByDescList.Contains(TypeInfo.Name))
                    {
                        // Example with ascending order and OrderByDescList holding "B": X
                        // {A=1,B=5} and Y {A=1,B=9} tie on A. B gives -1, which is flipped to 1,
                        // so X sorts after Y.
                        result = result > 0 ? -1 : result < 0 ? 1 : 0;
                    }

                    break;
                }
            }
            #endregion
        }

        //大到小排序 反轉比較結果
        if (!ACE)
        {
            // Descending order reuses the ascending comparison and reverses its sign.
            result = result > 0 ? -1 : result < 0 ? 1 : 0;
        }
        return result;
    }

    /// <summary>
    ///取得陣列(lists)裡面用func方式Select出來的最大值
    /// </summary>
    /// <typeparam name="T">集合</typeparam>
    /// <param name="lists">條列</param>
    /// <param name="func">取出來的陣列</param>
    /// <returns></returns>
    public static int MyMax<T>(this IEnumerable<T> lists, Func<T, int> func)
    {
        int result = -999;
        Boolean records = true;//判斷是不是第一次
        foreach (T lis in lists)
        {
            int temp = func(lis);

            // Using >= means a tie replaces the result with an equal value, which leaves the
            // returned number unchanged.
            if (temp >= result || records)
            {
                result = temp;
            }

            if (records)
            {
                records = false;
            }
        }
        return result;
    }

    public static double MyMax<T>(this IEnumerable<T> lists, Func<T, double> func)
    {
        Boolean records = true;//判斷是不是第一次
        double result = -999;
        foreach (T lis in lists)
        {
            double temp = func(lis);

            if (temp >= result || records)
            {
                result = temp;
            }

            if (records)
            {
                records = false;
            }
        }
        return result;
    }
    public static decimal MyMax<T>(this IEnumerable<T> lists, Func<T, decimal> func)
    {
        Boolean records = true;//判斷是不是第一次
        decimal result = -999;
        foreach (T lis in lists)
        {
            decimal temp = func(lis);

            if (temp >= result || records)
            {
                result = temp;
            }

            if (records)
            {
                records = false;
            }
        }
        return result;
    }
    public static float MyMax<T>(this IEnumerable<T> lists, Func<T, float> func)
    {
        Boolean records = true;//判斷是不是第一次
        float result = -999;
        foreach (T lis in lists)
        {
            float temp = func(lis);

            if (temp >= result || records)
            {
                result = temp;
            }

            if (records)
            {
                records = false;
            }
        }
        return result;
    }

    public static int MyMin<T>(this IEnumerable<T> lists, Func<T, int> func)
    {
        int result = 0;
        Boolean records = true;//判斷是不是第一次
        foreach (T lis in lists)
        {
            int temp = func(lis);

            if (temp <= result || records)
            {
                result = temp;
            }

            if (records)
            {
                records = false;
            }
        }
        return result;
    }

    public static double MyMin<T>(this IEnumerable<T> lists, Func<T, double> func)
    {
        Boolean records = true;//判斷是不是第一次
        double result = 0;
        foreach (T lis in lists)
        {
            double temp = func(lis);

            if (temp <= result || records)
            {
                result = temp;
            }

            if (records)
            {
                records = false;
            }
        }
        return result;
    }
    public static decimal MyMin<T>(this IEnumerable<T> lists, Func<T, decimal> func)
    {
        Boolean records = true;//判斷是不是第一次
        decimal result = 0;
        foreach (T lis in lists)
        {
            decimal temp = func(lis);

            if (temp <= result || records)
            {
                result = temp;
            }

            if (records)
            {
                records = false;
            }
        }
        return result;
    }
    public static float MyMin<T>(this IEnumerable<T> lists, Func<T, float> func)
    {
        Boolean records = true;//判斷是不是第一次
        float result = 0;
        foreach (T lis in lists)
        {
            float temp = func(lis);

            if (temp <= result || records)
            {
                result = temp;
            }

            if (records)
            {
                records = false;
            }
        }
        return result;
    }

    /// <summary>
    ///取得陣列(lists)裡面符合條件(func)的行數
    /// </summary>
    /// <typeparam name="T">集合</typeparam>
    /// <param name="lists">條列</param>
    /// <returns></returns>
    public static int Count<T>(this IEnumerable<T> ylist, Func<T, Boolean> func)
    {
        int result = 0;
        foreach (T y in ylist)
        {
            if (func(y))
            {
                result += 1;
            }
        }
        return result;
    }
}

/// <summary>
/// Carries one key and one value in public settable properties; the parameterless constructor
/// allows creation with object initializers.
/// </summary>
public class MyKeyValue<T, TValue>
{
    public T Key { get; set; }
    public TValue Value { get; set; }
    public MyKeyValue() { }
}
