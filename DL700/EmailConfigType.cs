/*
 * Chooses how email is sent: through an SMTP server or through Exchange.
 */
using MTCommon;

namespace LORRIRIA
{
    public enum EmailConfigType
    {
        [LocalizableDescription("SMTP", typeof(Properties.Resources))]
        SMTP = 0,

        [LocalizableDescription("Exchange", typeof(Properties.Resources))]
        Exchange = 1
    }
}
