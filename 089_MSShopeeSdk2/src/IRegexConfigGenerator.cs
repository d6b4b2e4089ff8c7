/*
 * Contract for producing an array of RegexConfig entries on demand.
 */
namespace MS.Shopee.Sdk2
{
    public interface IRegexConfigGenerator
    {
        RegexConfig[] Generate();
    }
}
