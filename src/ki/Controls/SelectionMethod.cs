/*
 * Selection options for ki; First, Last and Random have values 0, 1 and 2.
 */
namespace ki
{
    public enum SelectionMethod
    {
        First,
        Last,
        Random
    }
}
