using System.Collections.Generic;

namespace SYREDOR.CS
{
    public static class Strings
    {
        /// <summary>
        /// Сообщения журнала аварий по номеру. Их текстов нет ни в одном файле первой версии, поэтому список
        /// пуст и запись показывает "ОШИБКА" (CS.AlarmJournalRecord.Message).
        /// </summary>
        public static List<string> JournalMessList { get; } = new List<string>();
    }
}
