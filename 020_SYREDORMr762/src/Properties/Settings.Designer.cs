namespace SYREDOR.Mr762.Properties {
    
    
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "17.5.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase {
        
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));
        
        public static Settings Default {
            get {
                return defaultInstance;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("False")]
        public bool OscFlag {
            get {
                return ((bool)(this["OscFlag"]));
            }
            set {
                this["OscFlag"] = value;
            }
        }
        
        [global::System.Configuration.UserScopedSettingAttribute()]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute(@"<?xml version=""1.0"" encoding=""utf-8""?>
<WriteStructEmul xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"" xmlns:xsd=""http://www.w3.org/2001/XMLSchema"">
  <Для_x0020_сброса_x0020_уставок>true</Для_x0020_сброса_x0020_уставок>
  <Cтатус_x0020_для_x0020_расчета_x0020_времени>false</Cтатус_x0020_для_x0020_расчета_x0020_времени>
  <Сигнал_x0020_остановки_x0020_отсчета_x0020_времени>НЕТ</Сигнал_x0020_остановки_x0020_отсчета_x0020_времени>
  <Аналоговый_x0020_сигнал_x0020_Ia>
    <Амлитуда>0</Амлитуда>
    <Фаза>0</Фаза>
    <Частота>50</Частота>
  </Аналоговый_x0020_сигнал_x0020_Ia>
  <Аналоговый_x0020_сигнал_x0020_Ib>
    <Амлитуда>0</Амлитуда>
    <Фаза>0</Фаза>
    <Частота>50</Частота>
  </Аналоговый_x0020_сигнал_x0020_Ib>
  <Аналоговый_x0020_сигнал_x0020_Ic>
    <Амлитуда>0</Амлитуда>
    <Фаза>0</Фаза>
    <Частота>50</Частота>
  </Аналоговый_x0020_сигнал_x0020_Ic>
  <Аналоговый_x0020_сигнал_x0020_In>
    <Амлитуда>0</Амлитуда>
    <Фаза>0</Фаза>
    <Частота>50</Частота>
  </Аналоговый_x0020_сигнал_x0020_In>
  <Аналоговый_x0020_сигнал_x0020_In1>
    <Амлитуда>0</Амлитуда>
    <Фаза>0</Фаза>
    <Частота>0</Частота>
  </Аналоговый_x0020_сигнал_x0020_In1>
  <Аналоговый_x0020_сигнал_x0020_Ua>
    <Амлитуда>0</Амлитуда>
    <Фаза>0</Фаза>
    <Частота>50</Частота>
  </Аналоговый_x0020_сигнал_x0020_Ua>
  <Аналоговый_x0020_сигнал_x0020_Ub>
    <Амлитуда>0</Амлитуда>
    <Фаза>0</Фаза>
    <Частота>50</Частота>
  </Аналоговый_x0020_сигнал_x0020_Ub>
  <Аналоговый_x0020_сигнал_x0020_Uc>
    <Амлитуда>0</Амлитуда>
    <Фаза>0</Фаза>
    <Частота>50</Частота>
  </Аналоговый_x0020_сигнал_x0020_Uc>
  <Аналоговый_x0020_сигнал_x0020_Un>
    <Амлитуда>0</Амлитуда>
    <Фаза>0</Фаза>
    <Частота>50</Частота>
  </Аналоговый_x0020_сигнал_x0020_Un>
  <Аналоговый_x0020_сигнал_x0020_Un1>
    <Амлитуда>0</Амлитуда>
    <Фаза>0</Фаза>
    <Частота>50</Частота>
  </Аналоговый_x0020_сигнал_x0020_Un1>
  <Список_x0020_дискретных_x0020_синалов>
    <Дискрет_x0020_1>false</Дискрет_x0020_1>
    <Дискрет_x0020_2>false</Дискрет_x0020_2>
    <Дискрет_x0020_3>false</Дискрет_x0020_3>
    <Дискрет_x0020_4>false</Дискрет_x0020_4>
    <Дискрет_x0020_5>false</Дискрет_x0020_5>
    <Дискрет_x0020_6>false</Дискрет_x0020_6>
    <Дискрет_x0020_7>false</Дискрет_x0020_7>
    <Дискрет_x0020_8>false</Дискрет_x0020_8>
    <Дискрет_x0020_9>false</Дискрет_x0020_9>
    <Дискрет_x0020_10>false</Дискрет_x0020_10>
    <Дискрет_x0020_11>false</Дискрет_x0020_11>
    <Дискрет_x0020_12>false</Дискрет_x0020_12>
    <Дискрет_x0020_13>false</Дискрет_x0020_13>
    <Дискрет_x0020_14>false</Дискрет_x0020_14>
    <Дискрет_x0020_15>false</Дискрет_x0020_15>
    <Дискрет_x0020_16>false</Дискрет_x0020_16>
    <Дискрет_x0020_17>false</Дискрет_x0020_17>
    <Дискрет_x0020_18>false</Дискрет_x0020_18>
    <Дискрет_x0020_19>false</Дискрет_x0020_19>
    <Дискрет_x0020_20>false</Дискрет_x0020_20>
    <Дискрет_x0020_21>false</Дискрет_x0020_21>
    <Дискрет_x0020_22>false</Дискрет_x0020_22>
    <Дискрет_x0020_23>false</Дискрет_x0020_23>
    <Дискрет_x0020_24>false</Дискрет_x0020_24>
    <Дискрет_x0020_25>false</Дискрет_x0020_25>
    <Дискрет_x0020_26>false</Дискрет_x0020_26>
    <Дискрет_x0020_27>false</Дискрет_x0020_27>
    <Дискрет_x0020_28>false</Дискрет_x0020_28>
    <Дискрет_x0020_29>false</Дискрет_x0020_29>
    <Дискрет_x0020_30>false</Дискрет_x0020_30>
    <Дискрет_x0020_31>false</Дискрет_x0020_31>
    <Дискрет_x0020_32>false</Дискрет_x0020_32>
    <Дискрет_x0020_33>false</Дискрет_x0020_33>
    <Дискрет_x0020_34>false</Дискрет_x0020_34>
    <Дискрет_x0020_35>false</Дискрет_x0020_35>
    <Дискрет_x0020_36>false</Дискрет_x0020_36>
    <Дискрет_x0020_37>false</Дискрет_x0020_37>
    <Дискрет_x0020_38>false</Дискрет_x0020_38>
    <Дискрет_x0020_39>false</Дискрет_x0020_39>
    <Дискрет_x0020_40>false</Дискрет_x0020_40>
  </Список_x0020_дискретных_x0020_синалов>
</WriteStructEmul>")]
        public string EmulationDefailtStruct {
            get {
                return ((string)(this["EmulationDefailtStruct"]));
            }
            set {
                this["EmulationDefailtStruct"] = value;
            }
        }
    }
}
