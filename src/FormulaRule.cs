/*
 * A lazily created singleton that evaluates formula strings with Calculator. After init, it
 * resolves variable names in those formulas by calling back into a Lua function. init stores that
 * function on FunctionParser and hooks fun into its _GetVariable event, and fun passes each name
 * to Lua and casts the reply to double. Null, empty or "undefined" expressions return 0 without
 * reaching the calculator.
 */
using MathLib;
using SLua;


public class FormulaRule
{
    private static FormulaRule _instance = null;

    /// <summary>
    /// The instance is created on first access and then reused.
    /// </summary>
    public static FormulaRule instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FormulaRule();
            }

            return _instance;
        }
    }

    private double OnFormula(string name)
    {
        double value = 0;
        if (name == "c1")
            value = 1;
        return value;
    }
    /// <summary>
    /// 初始化配置
    /// </summary>
    /// <returns>The init.</returns>
    /// <param name="sender">Sender.</param>
    public void init(LuaFunction sender)
    {
        FunctionParser.Instance.calleFun = sender;
        // Removing the handler before adding it keeps exactly one subscription when init runs more
        // than once.
        FunctionParser.Instance._GetVariable -= fun;
        FunctionParser.Instance._GetVariable += fun;
    }

    private double fun(string key)
    {
        LuaFunction sender = FunctionParser.Instance.calleFun;
        object value = sender.call(key);
        // The Lua reply is unboxed directly, so anything other than a boxed double throws
        // InvalidCastException.
        return (double)value;
    }

    /// <summary>
    /// 动态解析函数数值
    /// </summary>
    /// <returns>The by string.</returns>
    /// <param name="express">Express.</param>
    public double formulaByString(string express)
    {
        if (this.isEmpty(express))
        {
            return 0;
        }

        return Calculator.Instance.CalculateByString(express);
    }

    /**
     * 空判断
     */
    private bool isEmpty(string express)
    {
        // The literal text "undefined" is treated like an absent expression.
        if (express == null || "".Equals(express) || "undefined".Equals(express))
        {
            return true;
        }

        return false;
    }


    /// <summary>
    /// 或取随机
    /// </summary>
    /// <returns>The random.</returns>
    /// <param name="_max">Max.</param>
    /// <param name="_min">Minimum.</param>
    private int getRandom(int _max, int _min)
    {
        // The maximum comes first in the parameters, and Unity's int Range excludes it. Example:
        // getRandom(5, 1) yields 1 to 4.
        return UnityEngine.Random.Range(_min, _max);
    }
}
