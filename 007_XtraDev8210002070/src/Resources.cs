using System.Resources;

/// <summary>
/// The texts of the messages and captions, read from Strings.resx.
/// </summary>
internal static class Resources
{
    private static ResourceManager resourceManager = new ResourceManager("Strings", typeof(Resources).Assembly);

    internal static string GetString(string name)
    {
        return resourceManager.GetString(name) ?? name;
    }
}

/// <summary>
/// Names of the message texts in Strings.resx.
/// </summary>
internal static class Prompts
{
    internal const string TOTAL_REFUND_AMOUNT = "TOTAL_REFUND_AMOUNT";
    internal const string RETRIEVE_CATEGORY_ERROR = "RETRIEVE_CATEGORY_ERROR";
    internal const string NEW_CATEGORY = "NEW_CATEGORY";
    internal const string NEW_CATEGORY_FAIL = "NEW_CATEGORY_FAIL";
    internal const string NO_CATEGORY_ROW_SELECTED = "NO_CATEGORY_ROW_SELECTED";
    internal const string UPDATE_CATEGORY_FAIL = "UPDATE_CATEGORY_FAIL";
    internal const string DELETE_CATEGORY = "DELETE_CATEGORY";
    internal const string DELETE_CATEGORY_FAIL = "DELETE_CATEGORY_FAIL";
    internal const string LAST_CATEGORY_CANNOT_DELETED = "LAST_CATEGORY_CANNOT_DELETED";
    internal const string ORDER_INFO_NOT_FOUND = "ORDER_INFO_NOT_FOUND";
    internal const string FIXEDAMOUNT = "FIXEDAMOUNT";
    internal const string NOTHING_TO_REFUND = "NOTHING_TO_REFUND";
}

/// <summary>
/// Names of the message box captions in Strings.resx.
/// </summary>
internal static class Captions
{
    internal const string ERROR = "ERROR";
    internal const string CONFIRMATION = "CONFIRMATION";
}
