/*
 * Holds the SQL text for reads from the local SQLite database. Private fragments cover the
 * label/icon joins, the service columns and joins, the recursive service-level CTE and the
 * registered-account columns. The public query properties are built by concatenating these
 * fragments, so editing a fragment changes every query built from it, and the table aliases each
 * fragment uses must stay consistent with its hosts. Plain ? takes arguments in order of
 * appearance. ?1 and ?2 bind by number, whatever their position in the text. Order and View are
 * double-quoted because both are SQL keywords.
 */
namespace Telnotor.Net.Mobile.Wallet.Core.DataAccess.SQLite.LocalResources
{
    /// <summary>
    /// Consultas SQL de la base de datos local. Los valores van como parámetros (?), en el orden
    /// en que los pasa cada consulta de QueryManager.Select; los alias son los nombres de las
    /// propiedades del modelo Select que recibe el resultado.
    /// </summary>
    internal static class DatabaseQueries
    {
        /// <summary>
        /// Needs an enclosing query that defines alias oat, and it claims the aliases ol, l, oi and
        /// i. Both joins are LEFT OUTER, so an account type with no label or icon still yields a
        /// row with null Label and Icon.
        /// </summary>
        private const string AccountTypeLabelIcon =
            " LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = oat.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label" +
            " LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = oat.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon";

        /// <summary>
        /// Same as AccountTypeLabelIcon but hangs off alias op, so the label and icon are the
        /// owner-product's.
        /// </summary>
        private const string ProductLabelIcon =
            " LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = op.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label" +
            " LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = op.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon";

        /// <summary>
        /// A SELECT list without FROM. Its aliases s, l, i and sec come from the Services AS s that
        /// the host query adds and from ServiceJoins.
        /// </summary>
        private const string ServiceColumns =
            "SELECT s.Id AS ServiceId, s.Name AS ServiceName, l.Label AS Label, i.Icon AS Icon, sec.Id AS SectionId, sec.Name AS SectionName";

        /// <summary>
        /// The INNER JOIN on OwnersServices drops services with no owner row, and a service with
        /// several such rows appears once per row. Section, label and icon are optional. A WHERE on
        /// sec.Id still drops sectionless rows, because NULL = ? is never true.
        /// </summary>
        private const string ServiceJoins =
            " INNER JOIN OwnersServices AS os ON os.Service = s.Id" +
            " LEFT OUTER JOIN OwnersSections AS osec ON osec.Id = os.OwnerSection LEFT OUTER JOIN Sections AS sec ON sec.Id = osec.Section" +
            " LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = os.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label" +
            " LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = os.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon";

        /// <summary>
        /// Gives each service its depth. Roots (Parent IS NULL) are level 1, and each child gets
        /// its parent's level plus 1. For example, root 5, child 9 (Parent 5) and grandchild 12
        /// (Parent 9) yield (5,1), (9,2), (12,3). Parent links must not form a cycle, since UNION
        /// ALL keeps no visited set and the recursion would not end. The trailing space lets a
        /// SELECT follow directly.
        /// </summary>
        private const string ServiceLevels =
            "WITH RECURSIVE ServiceLevel(Service, Level) AS (SELECT CAST(Id AS INTEGER), 1 FROM Services WHERE Parent IS NULL" +
            " UNION ALL SELECT CAST(s.Id AS INTEGER), sl.Level + 1 FROM Services AS s INNER JOIN ServiceLevel AS sl ON s.Parent = sl.Service) ";

        /// <summary>
        /// Already carries FROM and joins up to alias oat, so AccountTypeLabelIcon can be appended.
        /// The label and icon returned are the account type's, not the registered account's.
        /// </summary>
        private const string RegisteredAccountColumns =
            "SELECT ra.Id AS RegisteredAccountId, ra.Nickname AS RegisteredAccountNickname, ra.InternalAccountIdentification AS RegisteredAccountInternalAccountIdentification," +
            " d.Id AS OwnerProductOwnerAccountTypeDestinationId, opoat.ProductAccountId AS ProductAccountId, l.Label AS RegisteredAccountLabel, i.Icon AS RegisteredAccountIcon" +
            " FROM RegisteredsAccounts AS ra INNER JOIN OwnersProductsOwnersAccountsTypesDestinations AS d ON d.Id = ra.OwnerProductOwnerAccountTypeDestination" +
            " INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.Id = d.OwnerProductOwnerAccountType" +
            " INNER JOIN OwnersAccountsTypes AS oat ON oat.Id = opoat.OwnerAccountType";

        /// <summary>
        /// The INNER JOIN on Origins keeps only account types that have at least one origin row.
        /// DISTINCT collapses the repeats that several origin rows would produce. The single ? is
        /// the product id.
        /// </summary>
        internal static string GetAccountTypeByProduct =>
            "SELECT DISTINCT op.Product AS ProductId, oat.AccountType AS AccountTypeId, oat.Name AS AccountTypeName, opoat.ProductAccountId AS ProductAccountId," +
            " l.Label AS AccountTypeLabel, i.Icon AS AccountTypeIcon" +
            " FROM OwnersProducts AS op INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.OwnerProduct = op.Id" +
            " INNER JOIN OwnersAccountsTypes AS oat ON oat.Id = opoat.OwnerAccountType" +
            " INNER JOIN OwnersProductsOwnersAccountsTypesOrigins AS o ON o.OwnerProductOwnerAccountType = opoat.Id" +
            AccountTypeLabelIcon + " WHERE op.Product = ? ORDER BY oat.\"Order\"";

        /// <summary>
        /// ?1 is the product id and ?2 the service id. An account type is listed only if a link row
        /// ties it, through an owner-service/provider/agreement/authorizer row, to that service.
        /// </summary>
        internal static string GetAccountTypeByProductAndService =>
            "SELECT DISTINCT oat.AccountType AS AccountTypeId, oat.Name AS AccountTypeName, opoat.ProductAccountId AS ProductAccountId," +
            " l.Label AS AccountTypeLabel, i.Icon AS AccountTypeIcon" +
            " FROM OwnersProducts AS op INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.OwnerProduct = op.Id" +
            " INNER JOIN OwnersAccountsTypes AS oat ON oat.Id = opoat.OwnerAccountType" +
            " INNER JOIN OwnersProductsOwnersAccountsTypesOwnersServicesServicesProvidersAgreementsAuthorizers AS opoatos ON opoatos.OwnerProductOwnerAccountType = opoat.Id" +
            " INNER JOIN OwnersServicesServicesProvidersAgreementsAuthorizers AS osspaa ON osspaa.Id = opoatos.OwnerServiceServiceProviderAgreementAuthorizer" +
            " INNER JOIN OwnersServices AS os ON os.Id = osspaa.OwnerService" +
            AccountTypeLabelIcon + " WHERE op.Product = ?1 AND os.Service = ?2 ORDER BY oat.\"Order\"";

        /// <summary>
        /// Reached through the destinations table, so only account types set up as destinations of
        /// the product appear. Rows are ordered by the destination's own Order.
        /// </summary>
        internal static string GetAccountsTypesDestinationByProduct =>
            "SELECT DISTINCT oat.AccountType AS AccountTypeId, oat.Name AS AccountTypeName, opoat.ProductAccountId AS ProductAccountId," +
            " l.Label AS AccountTypeLabel, i.Icon AS AccountTypeIcon" +
            " FROM OwnersProductsOwnersAccountsTypesDestinations AS d INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.Id = d.OwnerProductOwnerAccountType" +
            " INNER JOIN OwnersProducts AS op ON op.Id = opoat.OwnerProduct INNER JOIN OwnersAccountsTypes AS oat ON oat.Id = opoat.OwnerAccountType" +
            AccountTypeLabelIcon + " WHERE op.Product = ? ORDER BY d.\"Order\"";

        /// <summary>
        /// OwnerProductOwnerAccountTypeOriginId is o.Id, the value
        /// GetAccountsRegisteredInOriginsDestinationsByUser expects as ?2.
        /// </summary>
        internal static string GetAccountTypeRegisteredInOriginsDestinationsByProduct =>
            "SELECT DISTINCT oat.AccountType AS AccountTypeId, oat.Name AS AccountTypeName, o.Id AS OwnerProductOwnerAccountTypeOriginId," +
            " opoat.ProductAccountId AS ProductAccountId, l.Label AS AccountTypeLabel, i.Icon AS AccountTypeIcon" +
            " FROM OwnersProductsOwnersAccountsTypesOriginsDestinations AS od INNER JOIN OwnersProductsOwnersAccountsTypesOrigins AS o ON o.Id = od.OwnerProductOwnerAccountTypeOrigin" +
            " INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.Id = o.OwnerProductOwnerAccountType" +
            " INNER JOIN OwnersProducts AS op ON op.Id = opoat.OwnerProduct INNER JOIN OwnersAccountsTypes AS oat ON oat.Id = opoat.OwnerAccountType" +
            AccountTypeLabelIcon + " WHERE op.Product = ? ORDER BY o.\"Order\"";

        /// <summary>
        /// Several rows can come back when the product's account types point at different
        /// authorizers. DISTINCT removes only exact (Name, InstitutionId) repeats.
        /// </summary>
        internal static string GetInstitutionIdByProduct =>
            "SELECT DISTINCT a.Name AS AuthorizerName, a.InstitutionId AS AuthorizerInstitutionId" +
            " FROM OwnersProducts AS op INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.OwnerProduct = op.Id" +
            " INNER JOIN Authorizers AS a ON a.Id = opoat.Authorizer WHERE op.Product = ?";

        /// <summary>
        /// Prefers the authorizer set directly on the provider row, and falls back to the
        /// agreement's authorizer. For example, Authorizer null and Agreement 3 whose authorizer
        /// has InstitutionId 77 gives 77. Rows where both are null are excluded.
        /// </summary>
        internal static string GetInstitutionIdByServicesProvider =>
            "SELECT COALESCE(a.InstitutionId, aa.InstitutionId) AS AuthorizerInstitutionId" +
            " FROM ServicesProvidersAgreementsAuthorizers AS spaa LEFT OUTER JOIN Authorizers AS a ON a.Id = spaa.Authorizer" +
            " LEFT OUTER JOIN Agreements AS ag ON ag.Id = spaa.Agreement LEFT OUTER JOIN Authorizers AS aa ON aa.Id = ag.Authorizer" +
            " WHERE spaa.ServiceProvider = ? AND COALESCE(a.InstitutionId, aa.InstitutionId) IS NOT NULL";

        /// <summary>
        /// Same joins as the service queries, but the columns are aliased OptionId/OptionName. The
        /// sec.Id filter drops services without a section.
        /// </summary>
        internal static string GetOptionsBySection =>
            "SELECT s.Id AS OptionId, s.Name AS OptionName, l.Label AS Label, i.Icon AS Icon, sec.Id AS SectionId, sec.Name AS SectionName" +
            " FROM Services AS s" + ServiceJoins + " WHERE sec.Id = ? ORDER BY os.\"Order\"";

        /// <summary>
        /// The ? is an OwnerView id, unlike GetUrlsByView, which matches the view by name.
        /// </summary>
        internal static string GetLabelsByView =>
            "SELECT l.Id AS IdLabel, l.Name AS Name, l.Label AS Label" +
            " FROM OwnersViewsOwnersLabels AS ovol INNER JOIN OwnersLabels AS ol ON ol.Id = ovol.OwnerLabel INNER JOIN Labels AS l ON l.Id = ol.Label" +
            " WHERE ovol.OwnerView = ? ORDER BY ovol.\"Order\"";

        /// <summary>
        /// ?1 is the control id and ?2 the language. Ordering by OwnerObject first keeps each
        /// object's properties adjacent.
        /// </summary>
        internal static string GetPropertiesOfControlByLanguage =>
            "SELECT p.Name AS PropertyName, oocp.Value AS PropertyValue, oocp.OwnerObject AS OwnerObjectId" +
            " FROM OwnersObjectsControlsProperties AS oocp INNER JOIN ControlsProperties AS cp ON cp.Id = oocp.ControlProperty" +
            " INNER JOIN Properties AS p ON p.Id = cp.Property WHERE cp.Control = ?1 AND oocp.Language = ?2 ORDER BY oocp.OwnerObject, oocp.Id";

        /// <summary>
        /// Arguments go code first, then language, although ?2 appears first. Because the language
        /// sits in an INNER JOIN condition, a message with no text in that language returns no row.
        /// COALESCE lets the owner's Code override the base message Code.
        /// </summary>
        internal static string GetNotificationMessage =>
            "SELECT om.Message AS Message, lom.Text AS Text, om.Severity AS Severity, om.Component AS Component, l.Label AS Label, i.Icon AS Icon," +
            " om.LabelVisible AS LabelVisible, om.IconVisible AS IconVisible" +
            " FROM OwnersMessages AS om INNER JOIN Messages AS m ON m.Id = om.Message" +
            " INNER JOIN LanguagesOwnersMessages AS lom ON lom.OwnerMessage = om.Id AND lom.Language = ?2" +
            " LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = om.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label" +
            " LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = om.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon" +
            " WHERE COALESCE(om.Code, m.Code) = ?1";

        /// <summary>
        /// Takes no parameters. The aliases "Order" and "View" stay quoted because they are
        /// keywords.
        /// </summary>
        internal static string GetSections =>
            "SELECT s.Id AS Id, s.Name AS Name, os.\"Order\" AS \"Order\", l.Label AS Label, i.Icon AS Icon, os.OwnerView AS \"View\"" +
            " FROM Sections AS s INNER JOIN OwnersSections AS os ON os.Section = s.Id" +
            " LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = os.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label" +
            " LEFT OUTER JOIN OwnersIcons AS oi ON oi.Id = os.OwnerIcon LEFT OUTER JOIN Icons AS i ON i.Id = oi.Icon ORDER BY os.\"Order\"";

        internal static string GetUrlsByView =>
            "SELECT ou.Id AS UrlId, ou.Name AS UrlName, ou.Url AS Url" +
            " FROM OwnersViews AS ov INNER JOIN Views AS v ON v.Id = ov.View INNER JOIN OwnersViewsOwnersUrls AS ovou ON ovou.OwnerView = ov.Id" +
            " INNER JOIN OwnersUrls AS ou ON ou.Id = ovou.OwnerUrl WHERE v.Name = ? ORDER BY ovou.\"Order\"";

        /// <summary>
        /// Matches the property literally named 'Name'. If several wallet nodes share that value,
        /// every one of their ids is returned.
        /// </summary>
        internal static string GetIdWalletByControlNameProperty =>
            "SELECT w.Id AS WalletId FROM Wallet AS w INNER JOIN OwnersObjectsControlsProperties AS oocp ON oocp.OwnerObject = w.OwnerObject" +
            " INNER JOIN ControlsProperties AS cp ON cp.Id = oocp.ControlProperty INNER JOIN Properties AS p ON p.Id = cp.Property" +
            " WHERE p.Name = 'Name' AND oocp.Value = ?";

        /// <summary>
        /// Walks down from the children of ? (Depth 1). The parent node itself is not included. For
        /// example, with parent 1, children 2 and 3 are depth 1 and node 4 under 2 is depth 2. The
        /// CAST on oocp.Id orders ids numerically, so 10 follows 9. Parent links must not form a
        /// cycle.
        /// </summary>
        internal static string GetOwnersObjectsControlsProperties =>
            "WITH RECURSIVE Tree(Wallet, Parent, OwnerObject, Depth) AS (SELECT CAST(Id AS INTEGER), Parent, OwnerObject, 1 FROM Wallet WHERE Parent = ?" +
            " UNION ALL SELECT CAST(w.Id AS INTEGER), w.Parent, w.OwnerObject, t.Depth + 1 FROM Wallet AS w INNER JOIN Tree AS t ON w.Parent = t.Wallet)" +
            " SELECT t.Wallet AS Wallet, t.Parent AS Parent, cp.Control AS Control, oocp.Id AS IdOwnersObjectsControlsProperties, oocp.OwnerObject AS OwnerObject," +
            " oocp.ControlProperty AS ControlProperty, oocp.Value AS PropertyValue, p.Name AS PropertyName" +
            " FROM Tree AS t INNER JOIN OwnersObjectsControlsProperties AS oocp ON oocp.OwnerObject = t.OwnerObject" +
            " INNER JOIN ControlsProperties AS cp ON cp.Id = oocp.ControlProperty INNER JOIN Properties AS p ON p.Id = cp.Property" +
            " ORDER BY t.Depth, t.Wallet, CAST(oocp.Id AS INTEGER)";

        /// <summary>
        /// Takes no filter. The LEFT joins keep products that lack a label, icon or section, and
        /// rows follow the owner-product Order.
        /// </summary>
        internal static string GetProductsFromAnOwner =>
            "SELECT p.Id AS ProductId, p.Name AS ProductName, l.Label AS Label, i.Icon AS Icon, s.Id AS SectionId, s.Name AS SectionName, op.OwnerView AS OwnerView" +
            " FROM Products AS p INNER JOIN OwnersProducts AS op ON p.Id = op.Product" + ProductLabelIcon +
            " LEFT OUTER JOIN OwnersSections AS os ON os.Id = op.OwnerSection LEFT OUTER JOIN Sections AS s ON s.Id = os.Section ORDER BY op.\"Order\"";

        /// <summary>
        /// DISTINCT lists a product once even when several destination rows reach it. With no ORDER
        /// BY, the row order is left to SQLite.
        /// </summary>
        internal static string GetProductsDestinations =>
            "SELECT DISTINCT p.Id AS ProductId, p.Name AS ProductName, l.Label AS ProductLabel, i.Icon AS ProductIcon" +
            " FROM OwnersProductsOwnersAccountsTypesDestinations AS d INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.Id = d.OwnerProductOwnerAccountType" +
            " INNER JOIN OwnersProducts AS op ON op.Id = opoat.OwnerProduct INNER JOIN Products AS p ON p.Id = op.Product" + ProductLabelIcon;

        /// <summary>
        /// Like GetProductsDestinations, but only products with an origin-destination pair are
        /// listed.
        /// </summary>
        internal static string GetProductsRegisteredInOriginsDestinations =>
            "SELECT DISTINCT p.Id AS ProductId, p.Name AS ProductName, l.Label AS ProductLabel, i.Icon AS ProductIcon" +
            " FROM OwnersProductsOwnersAccountsTypesOriginsDestinations AS od INNER JOIN OwnersProductsOwnersAccountsTypesOrigins AS o ON o.Id = od.OwnerProductOwnerAccountTypeOrigin" +
            " INNER JOIN OwnersProductsOwnersAccountsTypes AS opoat ON opoat.Id = o.OwnerProductOwnerAccountType" +
            " INNER JOIN OwnersProducts AS op ON op.Id = opoat.OwnerProduct INNER JOIN Products AS p ON p.Id = op.Product" + ProductLabelIcon;

        internal static string GetRegisteredAccountsByUser =>
            RegisteredAccountColumns + AccountTypeLabelIcon + " WHERE ra.OwnerUser = ?";

        /// <summary>
        /// Arguments go user first, then origin id (o.Id), although ?2 appears first. The INNER
        /// JOIN keeps only accounts whose destination is paired with that origin.
        /// </summary>
        internal static string GetAccountsRegisteredInOriginsDestinationsByUser =>
            RegisteredAccountColumns +
            " INNER JOIN OwnersProductsOwnersAccountsTypesOriginsDestinations AS od ON od.OwnerProductOwnerAccountTypeDestination = d.Id AND od.OwnerProductOwnerAccountTypeOrigin = ?2" +
            AccountTypeLabelIcon + " WHERE ra.OwnerUser = ?1";

        /// <summary>
        /// ?1 is the level and ?2 the section id. Level 1 yields top-level services only.
        /// </summary>
        internal static string GetServicesByLavelAndSection =>
            ServiceLevels + ServiceColumns + " FROM ServiceLevel AS sl INNER JOIN Services AS s ON s.Id = sl.Service" + ServiceJoins +
            " WHERE sl.Level = ?1 AND sec.Id = ?2 ORDER BY os.\"Order\"";

        internal static string GetServicesByLevel =>
            ServiceLevels + ServiceColumns + " FROM ServiceLevel AS sl INNER JOIN Services AS s ON s.Id = sl.Service" + ServiceJoins +
            " WHERE sl.Level = ? ORDER BY os.\"Order\"";

        /// <summary>
        /// Returns direct children only. Root services never match, because Parent = ? is not true
        /// for NULL.
        /// </summary>
        internal static string GetServicesChildsByService =>
            ServiceColumns + " FROM Services AS s" + ServiceJoins + " WHERE s.Parent = ? ORDER BY os.\"Order\"";

        /// <summary>
        /// Icon is always NULL, so the result still has that column. The label is the
        /// owner-service's, not the provider's.
        /// </summary>
        internal static string GetAllServicesProvidersByService =>
            "SELECT DISTINCT sp.Id AS ServicesProviderId, sp.Name AS ServicesProviderName, l.Label AS Label, os.Service AS ServiceId, NULL AS Icon" +
            " FROM OwnersServices AS os LEFT OUTER JOIN OwnersLabels AS ol ON ol.Id = os.OwnerLabel LEFT OUTER JOIN Labels AS l ON l.Id = ol.Label" +
            " INNER JOIN OwnersServicesServicesProvidersAgreementsAuthorizers AS osspaa ON osspaa.OwnerService = os.Id" +
            " INNER JOIN ServicesProvidersAgreementsAuthorizers AS spaa ON spaa.Id = osspaa.ServiceProviderAgreementAuthorizer" +
            " INNER JOIN ServicesProviders AS sp ON sp.Id = spaa.ServiceProvider WHERE os.Service = ? ORDER BY sp.Name";

        /// <summary>
        /// No filter and no ORDER BY, so every owned document type comes back in the order SQLite
        /// chooses.
        /// </summary>
        internal static string GetDocumentsTypes =>
            "SELECT odt.Id AS IdOwnersDocumentsTypes, odt.DocumentType AS IdDocumentType, dt.Name AS NameDocumentType, dt.Acronym AS Acronym" +
            " FROM OwnersDocumentsTypes AS odt INNER JOIN DocumentsTypes AS dt ON dt.Id = odt.DocumentType";
    }
}
