using W3b.Sine;

/// <summary>
/// BigNum shorthands for the BigMathTool formatters, written as b.GetBigNumDes() etc.
/// </summary>
public static class BigNumExtensions
{
    public static string GetBigNumDes(this BigNum b)
    {
        return BigMathTool.GetBigNumDes(b);
    }

    public static string GetPointValueZero(this BigNum b, int count)
    {
        return BigMathTool.GetPointValueZero(b, count);
    }

    public static BigNum Flooring(this BigNum b)
    {
        return BigMathTool.Flooring(b);
    }
}
