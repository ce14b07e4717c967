/*
 * Help topic identifiers; NoHelpAvailiable = 0 is the only one defined.
 */
namespace Jaldeto.WipClient
{
    enum HelpId
    {
        NoHelpAvailiable = 0
    }
}
