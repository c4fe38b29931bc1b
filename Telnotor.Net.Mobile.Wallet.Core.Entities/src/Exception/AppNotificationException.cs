using Telnotor.Net.Mobile.Wallet.Core.Entities.Enumerators;
using System;
using System.Linq;

namespace Telnotor.Net.Mobile.Wallet.Core.Entities.Exception
{
    /// <seealso cref="System.Exception" />
    [Serializable]
    public class AppNotificationException : global::System.Exception
    {
        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        /// <value>
        /// The application version.
        /// </value>
        public string AppVersion { get; set; }

        /// <summary>
        /// Gets or sets the exception title.
        /// </summary>
        /// <value>
        /// The exception title.
        /// </value>
        public string ExceptionTitle { get; set; }

        /// <summary>
        /// Gets or sets the user device identifier.
        /// </summary>
        /// <value>
        /// The user device identifier.
        /// </value>
        public string UserDeviceID { get; set; }

        /// <summary>
        /// Gets or sets the terminal identifier.
        /// </summary>
        /// <value>
        /// The terminal identifier.
        /// </value>
        public string TerminalID { get; set; }

        /// <summary>
        /// Gets or sets the document number.
        /// </summary>
        /// <value>
        /// The document number.
        /// </value>
        public string DocumentNumber { get; set; }

        /// <summary>
        /// Gets or sets the acronym type of the document.
        /// </summary>
        /// <value>
        /// The type of the document.
        /// </value>
        public string AcronymDocumentType { get; set; }

        /// <summary>
        /// Gets or sets the status code.
        /// </summary>
        /// <value>
        /// The status code.
        /// </value>
        public string StatusCode { get; set; }

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        /// <value>
        /// The error code.
        /// </value>
        public Enum ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the message from the database.
        /// </summary>
        /// <value>
        /// The database message.
        /// </value>
        public string DatabaseMessage { get; set; }

        /// <summary>
        /// Gets or sets the observations.
        /// </summary>
        /// <value>
        /// The observations.
        /// </value>
        public string Observations { get; set; }

        /// <summary>
        /// Gets or sets the type of the error.
        /// </summary>
        /// <value>
        /// The type of the error.
        /// </value>
        public ErrorTypeAppNotification ErrorType { get; set; }

        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        /// <value>
        /// The ip address.
        /// </value>
        public string IPAddress { get; set; }

        /// <summary>
        /// Gets or sets the response web services.
        /// </summary>
        /// <value>
        /// The response web services.
        /// </value>
        public string ResponseWebServices { get; set; }

        /// <summary>
        /// Gets or sets the response web services object.
        /// </summary>
        /// <value>
        /// The response web services object.
        /// </value>
        public object ResponseWebServicesObject { get; set; }

        /// <summary>
        /// Gets or sets the custom message.
        /// </summary>
        /// <value>
        /// The custom message.
        /// </value>
        public string ErrorCustomMessageText { get; set; }

        /// <summary>
        /// Gets or sets the custom message title.
        /// </summary>
        /// <value>
        /// The custom message title.
        /// </value>
        public string ErrorCustomMessageTitle { get; set; }

        #region Constructors

        /// <summary>
        /// Leaves every context property null and ErrorType at its default enum value, and Message
        /// falls back to the generic text supplied by System.Exception. The context can be filled
        /// afterwards through the public setters.
        /// </summary>
        public AppNotificationException() { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppNotificationException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public AppNotificationException(string message) : base(message) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppNotificationException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        public AppNotificationException(string message, global::System.Exception inner) : base(message, inner) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppNotificationException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="inner">The inner exception.</param>
        /// <param name="source">The source of the exception.</param>
        /// <param name="databaseMessage">The database message.</param>
        /// <param name="observations">The observations.</param>
        public AppNotificationException(string message, global::System.Exception inner, string source, string databaseMessage, string observations = "") : base(message, inner)
        {
            // Source is a member of System.Exception. Assigning it replaces the value the runtime
            // would otherwise derive from the throwing code, so callers can record a logical
            // origin instead. Passing null leaves it unset, and the derived value is reported
            // again.
            this.Source = source;
            // Stored as given, so a null databaseMessage keeps DatabaseMessage null rather than
            // empty.
            this.DatabaseMessage = databaseMessage;
            // An omitted observations argument arrives as an empty string, while the other
            // constructors leave Observations null. Code that reads it should therefore treat both
            // null and empty as "no observations".
            this.Observations = observations;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AppNotificationException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="source">The source of the exception.</param>
        /// <param name="databaseMessage">The database message.</param>
        /// <param name="observations">The observations.</param>
        public AppNotificationException(string message, string source, string databaseMessage, string observations = "") : base(message)
        {
            // Makes the same assignments as the overload that takes an inner exception, but
            // InnerException stays null here. Use that overload instead when an underlying
            // exception exists, so its type and stack trace are not lost.
            this.Source = source;
            this.DatabaseMessage = databaseMessage;
            this.Observations = observations;
        }
        #endregion
    }
}
