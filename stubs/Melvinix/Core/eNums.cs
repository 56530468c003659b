// Stand-in for the Melvinix ERP host: the enums its screens take.
namespace MelvinixCore.Classes
{
    public class eNums
    {
        public enum GRVType
        {
            Received
        }

        public enum MailType
        {
            Customer,
            Supplier
        }
    }
}
