using System;

namespace SchemeEditorSystem
{
    /// <summary>
    /// Состояние редактора схемы (что делает мышь).
    /// </summary>
    public enum AppState
    {
        ST_NORMAL,
        ST_MOVEONE,
        ST_MOVESELECTED,
        ST_AREASELECTION,
        ST_ADDLINE,
        ST_DEBUG
    }

    /// <summary>
    /// Ошибки проверки схемы перед компиляцией (CompileLogicException собирает из них текст).
    /// </summary>
    [Flags]
    public enum LogicErrorFlag
    {
        NO_ERROR = 0,
        NO_CONNECTION = 1,
        NO_INPUT = 2,
        NO_OUTPUT = 4,
        NO_IN_OUT = 8,
        LOTS_OF_INPUTS = 16,
        POINT_IS_NOT_CONNECTED = 32,
        PIN_IS_NOT_CONNECTED = 64,
        PIN_INTO_PIN = 128
    }
}
