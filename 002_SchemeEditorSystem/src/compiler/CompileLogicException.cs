/*
 * Turns a set of logic error flags and a scheme name into an exception whose text is built once in
 * the constructor and returned by the overridden Message.
 */
using System;
using SchemeEditorSystem;

namespace SchemeEditorSystem.compiler
{
	[Serializable()]
	public sealed class CompileLogicException : ApplicationException
	{
		private readonly string _message;
		
		public LogicErrorFlag ErrorFlags { get; private set; }

		public override string Message
		{
			get { return _message; }
		}

		public CompileLogicException(LogicErrorFlag errorFlags, string schemeName)
		{
			ErrorFlags = errorFlags;
			// ErrorFlags must be assigned first, because GetMessage reads the property, not the
			// argument.
			_message = GetMessage(schemeName);
		}

		/// <summary>
		/// Flags are tested in a fixed order, and that order sets the order of the phrases.
		/// </summary>
		private string GetMessage(string schemeName)
		{
			string result = string.Empty;
			if ((ErrorFlags & LogicErrorFlag.NO_CONNECTION) != 0)
			{
				result += "нет связей на схеме";
			}
			if ((ErrorFlags & LogicErrorFlag.NO_INPUT) != 0)
			{
				result += "Связь не имеет входного сигнала";
			}
			
			if ((ErrorFlags & LogicErrorFlag.NO_OUTPUT) != 0)
			{
				// From here on, ", " is prefixed only after earlier text; for example, NO_OUTPUT |
				// PIN_INTO_PIN gives the no-output phrase, then ", " and the touching-blocks
				// phrase.
				result += result.Length == 0 ? "Связь не имеет выхода" : ", связь не имеет выхода";
			}
			if ((ErrorFlags & LogicErrorFlag.NO_IN_OUT) != 0)
			{
				result += result.Length == 0 ? "Имеется не подключенная связь" : ", имеется неподключенная связь";
			}
			if ((ErrorFlags & LogicErrorFlag.LOTS_OF_INPUTS) != 0)
			{
				result += result.Length == 0 ? "Связь имеет более одного входного сигнала" : ", связь имеет более одного входного сигнала";
			}
			if ((ErrorFlags & LogicErrorFlag.POINT_IS_NOT_CONNECTED) != 0)
			{
				result += result.Length == 0 ? "Связь имеет не подключенную точку" : ", связь имеет не подключенную точку";
			}
			if ((ErrorFlags & LogicErrorFlag.PIN_IS_NOT_CONNECTED) != 0)
			{
				result += result.Length == 0 ? "Имеется не подключенный блок" : ", имеется не подключенный блок";
			}
			if ((ErrorFlags & LogicErrorFlag.PIN_INTO_PIN) != 0)
			{
				result += result.Length == 0 ? "Имеются блоки соприкасающиеся друг с другом" : ", имеются блоки соприкасающиеся друг с другом";
			}
			// With no flags set, result stays empty and the text ends at the colon.
			return $"На схеме \"{schemeName}\" имеются следующие ошибки: {result}";
		}
	}
}
