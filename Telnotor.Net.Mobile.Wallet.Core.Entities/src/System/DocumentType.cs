/*
 * A document type record with an id, a name and an acronym. AuthenticationData uses it as its
 * DocumentType.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.Entities.System
{
    public class DocumentType
    {
        public int OwnersDocumentsTypesId { get; set; }
        public int Id { get; set; }
        public string Name { get; set; }
        public string Acronym { get; set; }
    }
}
