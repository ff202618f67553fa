namespace UserMsg.Variants
{
    /// <summary>
    /// Texts of the licence dialogs. Each main text's first line is its heading, which
    /// LicenseDialog shows in red.
    /// </summary>
    public static class VariantText
    {
        public const string DistributorText = "Your distributor sells licences and answers activations by phone. Press Find Distributor to find the one nearest to you.";
        public const string TrialLicenseText = "Trial License\nThis product runs on a trial licence: {0} days of the trial remain.\nActivate a full licence online or by phone to go on using it after the trial.";
        public const string NoLicenseText = "No License Found\nNo valid licence was found for this product.\nActivate a licence online, or by phone through your distributor, then press Retry.";
        public const string StartupText = "License Information\nThis product is protected by {0}.\nRegister online to receive your licence, or press Continue.";
    }
}
