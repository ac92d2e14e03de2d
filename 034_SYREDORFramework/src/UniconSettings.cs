using System;

namespace SYREDOR.Framework
{
    /// <summary>
    /// Настройки программы, сохраняемые ProjectLoader в UniconSettings.ini (XML)
    /// </summary>
    [Serializable]
    public class UniconSettings
    {
        public ProgramSettings Settings { get; set; } = new ProgramSettings();

        [Serializable]
        public class ProgramSettings
        {
            /// <summary>
            /// Показывать успешные обмены
            /// </summary>
            public bool OkExchange { get; set; }

            /// <summary>
            /// Показывать ошибочные обмены
            /// </summary>
            public bool FailExchange { get; set; }

            /// <summary>
            /// Сохранять проект при выходе без вопроса
            /// </summary>
            public bool Autosave { get; set; }

            /// <summary>
            /// Загружать уставки при открытии конфигурации
            /// </summary>
            public bool AutoloadSetpoints { get; set; }

            /// <summary>
            /// Проверять обновления
            /// </summary>
            public bool UpdateWeb { get; set; }

            /// <summary>
            /// Время последней проверки версии
            /// </summary>
            public DateTime LastVersion { get; set; }

            /// <summary>
            /// Подписи сигналов
            /// </summary>
            public bool WriteForSignatures { get; set; }
        }
    }
}
