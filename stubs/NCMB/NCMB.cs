// Stand-in for the two NCMB SDK types that the game's copied SDK files name; the game makes no
// call to the NCMB server, so they have no members.
using System;

namespace NCMB
{
    public class NCMBException : Exception
    {
    }

    public class NCMBObject
    {
    }
}
