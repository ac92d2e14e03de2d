using SYREDOR.MR600.Old.Forms;

namespace SYREDOR.MR600.New.Forms
{
    // Pages of firmware 3.0 and later that read the same device members as the older pages: the
    // first commit names no structure of their own for the journals, the settings or the measuring
    // bases, and MR600's journal chains, settings slots and database entities are not switched by
    // version.

    public class Mr600AlarmJournalFormV2 : AlarmJournalForm
    {
        public Mr600AlarmJournalFormV2()
        {
        }

        public Mr600AlarmJournalFormV2(MR600 device) : base(device)
        {
        }
    }

    public class Mr600SystemJournalFormV2 : SystemJournalForm
    {
        public Mr600SystemJournalFormV2()
        {
        }

        public Mr600SystemJournalFormV2(MR600 device) : base(device)
        {
        }
    }

    public class Mr600ConfigurationFormV2 : ConfigurationForm
    {
        public Mr600ConfigurationFormV2()
        {
        }

        public Mr600ConfigurationFormV2(MR600 device) : base(device)
        {
        }
    }

    public class Mr600MeasuringFormV2 : MeasuringForm
    {
        public Mr600MeasuringFormV2()
        {
        }

        public Mr600MeasuringFormV2(MR600 device) : base(device)
        {
        }
    }
}
