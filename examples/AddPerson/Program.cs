// Adds a person with a last name and a custom field, reads the person back by its id into a second
// object, prints both values and deletes the person.
// Usage: AddPerson <user name> <password> <server name>
using System;
using W32_ACEInterface;

class Program
{
    static int Main(string[] args)
    {
        if (args.Length != 3)
        {
            Console.WriteLine("Usage: AddPerson <user name> <password> <server name>");
            return 2;
        }
        AccessEngine engine = new AccessEngine();
        API_RETURN_CODES_CS nRetCode = engine.Login(args[0], args[1], args[2]);
        if (nRetCode == API_RETURN_CODES_CS.OK)
        {
            using (ACEPersons person = new ACEPersons(engine), storedPerson = new ACEPersons(engine))
            {
                person.LASTNAME = "Example";
                person.SetCustomFieldValue("Badge colour", "green");
                nRetCode = person.Add();
                if (nRetCode == API_RETURN_CODES_CS.OK)
                    nRetCode = storedPerson.Get(person.GetPersonId());
                if (nRetCode == API_RETURN_CODES_CS.OK)
                {
                    string badgeColour;
                    storedPerson.GetCustomFieldValue("Badge colour", out badgeColour);
                    Console.WriteLine("Person {0}: LASTNAME = {1}, Badge colour = {2}", storedPerson.GetPersonId(), storedPerson.LASTNAME, badgeColour);
                    nRetCode = person.Delete();
                }
            }
        }
        if (nRetCode != API_RETURN_CODES_CS.OK)
            Console.WriteLine("Failed: " + nRetCode);
        return nRetCode == API_RETURN_CODES_CS.OK ? 0 : 1;
    }
}
