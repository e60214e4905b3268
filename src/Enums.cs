/*
 * Declares three enums whose members carry explicit integer values, each starting at zero and
 * rising by one in the order listed.
 */
namespace SMS_Application
{
    /// <summary>
    /// Framework levels are numbered in listed order, so comparing the numbers compares positions
    /// in this list.
    /// </summary>
    public enum EDotNet
    {
        Framework2 = 0,
        Framework2SP1 = 1,
        Framework2SP2 = 2,
        Framework3 = 3,
        Framework3SP1 = 4,
        Framework3SP2 = 5,
        Framework35 = 6,
        Framework35SP1 = 7,
        Framework4Client = 8,
        Framework4Full = 9
    }

    public enum eSortHeaderClick
    {
        Name = 0,
        Message = 1,
        DateTime = 2
    }

    public enum eSortPbHeaderClick
    {
        ContactName = 0,
        PhoneNumber = 1
    }
}
