/*
 * Plain data holder with an identifier, a count, a name and a group, all settable and without any
 * checks.
 */
namespace Telbezo.Infrastructure.Controls
{
    public class CloudItem
    {
        public string ID
        {
            get;
            set;
        }

        public int Count
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        public string Group
        {
            get;
            set;
        }
    }
}
