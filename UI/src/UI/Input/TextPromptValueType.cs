namespace UI.Input
{
    /// <summary>
    /// The various types that will be validated against
    /// </summary>
    public enum TextPromptValueType
    {
        String = 0,
        Integer = 1,
        Decimal_1 = 2,
        Decimal_2 = 3,
        Decimal_3 = 4,
        Float = 5,
        Decimal_4 = 6,
        Decimal_5 = 7
    }
}
