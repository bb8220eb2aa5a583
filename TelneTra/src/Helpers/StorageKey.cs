namespace TelneTra.Helpers
{
    /// <summary>
    /// The names of the values kept in secure storage; the name is the stored key.
    /// </summary>
    public enum StorageKey
    {
        AccessToken,
        AccessTokenExpiryDate,
        Accounts,
        AuthProvider,
        AuthorizationCode,
        CustomerName,
        CustomerNameDashboard,
        EbppAcceptTerms,
        EmailAddress,
        GuestOneTimePayment,
        HasUserSignedIn,
        IDToken,
        LastOpenedOn,
        LegitCodeEntered,
        OID,
        OktaPremiseIdCallMade,
        PKCE,
        PaymentFeedbackInterceptVisibility,
        RefreshToken,
        SAPDown,
        Scope,
        SelectedAccount,
        UAGuid,
        Username,
        VersionNumber,
        NotificationPermissionKey
    }
}
