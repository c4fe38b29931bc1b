/*
 * Lists the Solvitor provider messages, each tagged through DescriptionAttribute with its code
 * string. The numeric values are implicit, 0 through 9 in declaration order, so inserting or
 * reordering members changes them.
 */
namespace BilleteraMovil.Enumerators
{
    using System.ComponentModel;

    /// <summary>
    /// Mensajes del proveedor solvitor
    /// </summary>
    public enum MessageCodeSolvitor
    {
        [Description("WLT-WS0001")]
        OurServiceHaveIssue,
        [Description("WLT-WS0002")]
        IncorrectAnswers,
        [Description("WLT-WS0003")]
        TimeExpired,
        [Description("WLT-WS0004")]
        AttemptsPassed,
        [Description("WLT-WS0005")]
        MessageErrorValidationIdentity,
        [Description("WLT-WS0006")]
        MessageErrorValidationOtp,
        [Description("WLT-FU0001")]
        FailConnectionNetwork,
        [Description("WLT-FU0002")]
        AcceptTermsConditions,
        [Description("WLT-FU0003")]
        ValidationSuccessDataCredito,
        [Description("WLT-FU0004")]
        RequieredAllAnswers,
    }
}
