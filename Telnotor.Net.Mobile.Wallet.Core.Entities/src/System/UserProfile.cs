/*
 * A user profile holding the document type as an id, a name and an acronym, the document number,
 * names, a token, a client token, a category and the owner document types. Every field is a string
 * except the id.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class UserProfile
    {
        public int DocumentTypeId { get; set; }
        public string DocumentType { get; set; }
        public string AcronymDocumentType { get; set; }
        public string DocumentNumber { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Token { get; set; }
        public string Category { get; set; }
        public string OwnersDocumentsTypes { get; set; }
        public string ClientToken { get; set; }
    }
}
