namespace JSON.GTA.Wish.Entity
{
    /// <summary>
    /// Destination countries, in the order of the Wish SDK's codes (older stored shippings keep them as numbers).
    /// </summary>
    public enum ShippingCountryCode
    {
        AE, AL, AR, AT, AU, BA, BB, BE, BG, BM, BR, CA, CH, CL, CO, CR, CY, CZ, DE, DK, DO, EC, EE, EG, ES, FI, FR,
        GB, GR, HK, HN, HR, HU, ID, IE, IL, IN, IT, JM, JO, JP, KR, KW, LI, LT, LU, LV, MA, MC, MD, MK, MX, MY, NL,
        NO, NZ, PE, PH, PK, PL, PR, PT, RO, RS, RU, SA, SE, SG, SI, SK, TH, TR, TW, UA, US, VE, VG, VI, VN, ZA
    }
}
