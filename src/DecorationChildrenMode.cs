/// <summary>
/// How many of its children a VariableDecoration shows
/// </summary>
public enum DecorationChildrenMode
{
    /// <summary>
    /// The underlying values are 0, 1 and 2, in this order.
    /// </summary>
    One,
    Some,
    All
}
