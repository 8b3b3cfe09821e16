/*
 * Maps rows of the CARDS table to a record whose columns are properties over the base record's
 * field accessors. Enum columns are stored as integers and cast on each read and write.
 */
namespace W32_ACEInterface
{
    public class ACECards : ACERecord
    {
        public ACECards(AccessEngine accessEngine)
            : base(accessEngine, "CARDS")
        {
        }

        /// <summary>
        /// Returns the base record's id under a card-specific name.
        /// </summary>
        public string GetCardId()
        {
            return GetId();
        }

        public string CARDNO { get { return GetField("CARDNO"); } set { SetField("CARDNO", value); } }
        public string CODEDATA { get { return GetField("CODEDATA"); } set { SetField("CODEDATA", value); } }
        /// <summary>
        /// The cast accepts any stored integer, so a value that names no ACECardTypeT member comes
        /// back as a bare number rather than an error.
        /// </summary>
        public ACECardTypeT CODETYPE { get { return (ACECardTypeT)GetInt("CODETYPE"); } set { SetInt("CODETYPE", (int)value); } }
        public int CODELEN { get { return GetInt("CODELEN"); } set { SetInt("CODELEN", value); } }
        public ACECardVariationT CODEVAR { get { return (ACECardVariationT)GetInt("CODEVAR"); } set { SetInt("CODEVAR", (int)value); } }
        public int CODELEN2 { get { return GetInt("CODELEN2"); } set { SetInt("CODELEN2", value); } }
        public ACECardVariationT CODEVAR2 { get { return (ACECardVariationT)GetInt("CODEVAR2"); } set { SetInt("CODEVAR2", (int)value); } }
        // the person that holds the card; set by ACEPersons.AddCard and RemoveAllCards
        public string PERSID { get { return GetField("PERSID"); } internal set { SetField("PERSID", value); } }
    }
}
