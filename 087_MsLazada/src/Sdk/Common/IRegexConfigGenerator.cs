/*
 * Declares one contract: produce an array of RegexConfig entries.
 */
namespace Ms.Lazada.Sdk.Common
{
    public interface IRegexConfigGenerator
    {
        RegexConfig[] Generate();
    }
}
