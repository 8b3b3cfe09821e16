/*
 * Exposes rows of the AUTHORIZATIONS table as records, with NAME read and written through the base
 * record's text field accessors.
 */
namespace W32_ACEInterface
{
    public class ACEAuthorizations : ACERecord
    {
        public ACEAuthorizations(AccessEngine accessEngine)
            : base(accessEngine, "AUTHORIZATIONS")
        {
        }

        public string NAME { get { return GetField("NAME"); } set { SetField("NAME", value); } }
    }
}
