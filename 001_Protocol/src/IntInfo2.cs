/// <summary>
/// Holds two mutable ints, set together by the constructor or by Set.
/// </summary>
public class IntInfo2
{
    public int Value1;
    public int Value2;

    public IntInfo2(int value1, int value2)
    {
        Set(value1, value2);
    }

    public void Set(int value1, int value2)
    {
        Value1 = value1;
        Value2 = value2;
    }
}
