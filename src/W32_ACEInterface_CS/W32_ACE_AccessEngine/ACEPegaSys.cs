/*
 * Declares one ACERecord subclass per PegaSys table. Each only passes its table name to the base
 * constructor and adds no typed columns, so its fields can only be reached through the base
 * record's members.
 */
namespace W32_ACEInterface
{
    // The PegaSys objects: cards, doors, groups, door groups and authorizations per person.

    public class ACEPegaSysCard : ACERecord
    {
        public ACEPegaSysCard(AccessEngine accessEngine)
            : base(accessEngine, "PEGASYSCARDS")
        {
        }
    }

    public class ACEPegaSysDoor : ACERecord
    {
        public ACEPegaSysDoor(AccessEngine accessEngine)
            : base(accessEngine, "PEGASYSDOORS")
        {
        }

        /// <summary>
        /// Returns the base record's id, as ACECards.GetCardId does for cards.
        /// </summary>
        public string GetDoorId()
        {
            return GetId();
        }
    }

    public class ACEPegaSysGroup : ACERecord
    {
        public ACEPegaSysGroup(AccessEngine accessEngine)
            : base(accessEngine, "PEGASYSGROUPS")
        {
        }
    }

    public class ACEPegaSysDoorGroup : ACERecord
    {
        public ACEPegaSysDoorGroup(AccessEngine accessEngine)
            : base(accessEngine, "PEGASYSDOORGROUPS")
        {
        }
    }

    public class ACEPegaSysAuthPerPerson : ACERecord
    {
        public ACEPegaSysAuthPerPerson(AccessEngine accessEngine)
            : base(accessEngine, "PEGASYSAUTHPERPERSON")
        {
        }
    }
}
