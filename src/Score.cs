/*
 * Wraps an integer score that is fixed at construction and read-only afterward.
 */
using UnityEngine;


public class Score
{
    //分数值
    private int value;

    //有参构造函数
    public Score(int _value)
    {
        value = _value;
    }
    //外部访问value方式
    public int Value
    {
        get
        {
            return value;
        }
    }
}
