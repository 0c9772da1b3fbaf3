namespace TORVORIX.Common
{
    /// <summary>
    /// Error numbers written to the error log by the registration checks.
    /// </summary>
    public enum Errorcode
    {
        RegistrationFileNotGenerated = 1009,
        RegistrationValidationFailed = 1010
    }
}
