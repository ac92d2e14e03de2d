/*
 * Binds an ordered list of child validators to the properties of a StructBase-derived object of
 * type T, so a composite struct can be read and written through them as one IValidator. Position
 * matters: validator i maps to property i or, when the first property is an indexer, to element i
 * of that indexer. Get fills the cached instance from the validators, Set pushes an instance's
 * values into them, and Check and CheckStruct validate through them. Errors are caught, written to
 * debug output, and also shown in a message box when Validator.DEBUG is on.
 */
namespace SYREDOR.Forms.ValidatingClasses.New.Validators
{
    using System;
    using System.Linq;
    using System.Windows.Forms;
    using System.Reflection;
    using Devices.Structures;

    public class StructUnion<T> : IValidator where T : StructBase
    {
        #region [Private fields]

        private readonly IValidator[] _validators;
        /// <summary>
        /// Get writes into and returns this same object rather than a new one, so every caller of
        /// Get shares one instance.
        /// </summary>
        private T _currentStruct;

        #endregion [Private fields]


        #region [Ctor's]
        public StructUnion(params IValidator[] validators)
        {
            this._validators = validators;
            // Activator.CreateInstance<T> needs T to have a public parameterless constructor;
            // otherwise construction throws here, outside any catch.
            this._currentStruct = Activator.CreateInstance<T>();
        }
        #endregion [Ctor's]

        public T Get()
        {
            try
            {
                int count = 0;
                // An indexer as first property makes the struct array-like and validator position
                // becomes the index, e.g. three validators write elements 0, 1 and 2 of that one
                // indexer.
                if (this._currentStruct.Properties.First().Value.GetIndexParameters().Length != 0)
                {
                    var property = this._currentStruct.Properties.First().Value;
                    for (; count < this._validators.Length; count++)
                    {
                        property.SetValue(this._currentStruct, this._validators[count].Get(), new object[] { count });
                    }
                    return this._currentStruct;
                }
                
                // Otherwise validator count feeds Properties[count]; more validators than
                // properties makes this throw, and the catch then returns the partly filled
                // struct.
                for (; count < this._validators.Length; count++)
                {
                    this._currentStruct.Properties[count].SetValue(this._currentStruct, this._validators[count].Get(), null);
                }
                
                return this._currentStruct;
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine($"Ошибка в Get() StructUnion, {typeof (T)}\n{e.Message}");
                if (Validator.DEBUG)
                {
                    MessageBox.Show($"Ошибка в Get() StructUnion, {typeof(T)}\n{e.Message}");
                }
            }
            return this._currentStruct;
        }

        public void Set(T data)
        {
            try
            {
                int count = 0;
                // The cached struct becomes data itself, so a later Get writes straight into the
                // caller's object.
                this._currentStruct = data;
                if (this._currentStruct.Properties.First().Value.GetIndexParameters().Length != 0)
                {
                    var property = this._currentStruct.Properties.First().Value;
                    for (; count < this._validators.Length; count++)
                    {
                        // Reads element count of the indexer from data and hands it to the
                        // validator at the same position.
                        this._validators[count].Set(property.GetValue(data, new object[] { count }));
                    }
                    return;
                }

                for (; count < this._validators.Length; count++)
                {
                    this._validators[count].Set(data.Properties[count].GetValue(data, null));
                }
            }
            catch (Exception e)
            {
                System.Diagnostics.Debug.WriteLine($"Ошибка в Set() StructUnion, {this.GetType()}\n{e.Message}");
                if (Validator.DEBUG)
                {
                    MessageBox.Show($"Ошибка в Set() StructUnion, {this.GetType()}\n{e.Message}");
                }
            }
        }

        object IValidator.Get() => this.Get();

        public void Set(object data)
        {
            // The cast sits outside the try block of Set(T), so data of another type throws
            // InvalidCastException to the caller instead of being logged.
            this.Set((T)data);
        }

        public void Reset(string deviceType)
        {
            try
            {
                for (int i = 0; i < this._validators.Length; i++)
                {
                    this._validators[i].Reset();
                }
                // For these device type names the first validator gets one more Reset after the
                // loop; an empty validator array makes that index throw, which the catch absorbs.
                if (deviceType == "MR761" || deviceType == "MR762" || deviceType == "MR763" ||
                    deviceType == "MR771" || deviceType == "MR7" || deviceType == "Universal")
                {
                    this._validators[0].Reset();
                }
            }
            catch (Exception)
            {
                if (Validator.DEBUG)
                {
                    MessageBox.Show($"Ошибка в StructUnion.Reset() для класса {typeof(T)}");
                }
            }
        }

        public void Reset()
        {
            try
            {
                for (int i = 0; i < this._validators.Length; i++)
                {
                    this._validators[i].Reset();
                }
            }
            catch (Exception)
            {
                if (Validator.DEBUG)
                {
                    MessageBox.Show($"Ошибка в StructUnion.Reset() для класса {typeof(T)}");
                }
            }
        }

        public bool Check(out string message, bool write)
        {
            message = null;
            try
            {
                bool result = true;
                // Get runs first so the cached struct reflects what the child validators currently
                // hold before they are checked.
                this._currentStruct = this.Get();

                foreach (var validator in this._validators)
                {
                    // Checking stops at the first failing validator, and message carries only the
                    // text from the last validator checked.
                    result &= validator.Check(out message, write);
                    if (!result)
                    {
                        System.Diagnostics.Debug.WriteLine($"StructUnion.Check() \r\n Ошибка в {validator}");
                        if (Validator.DEBUG)
                        {
                            MessageBox.Show($"StructUnion.Check() \r\n Ошибка в {validator}");
                        }
                        return false;
                    }
                }
                return result;
            }
            catch (Exception)
            {
                System.Diagnostics.Debug.WriteLine("Ошибка в StructUnion.Check()");
                if (Validator.DEBUG)
                {
                    MessageBox.Show("Ошибка в StructUnion.Check()");
                }
                return false;
            }
        }

        public bool CheckStruct(object data, bool write, bool visible)
        {
            try
            {
                bool result = true;
                int count = 0;
                // Property metadata comes from the cached struct, not from data, so data must be
                // of a compatible type; otherwise GetValue throws and the method returns false.
                if (this._currentStruct.Properties.First().Value.GetIndexParameters().Length != 0)
                {
                    var property = this._currentStruct.Properties.First().Value;
                    for (; count < this._validators.Length; count++)
                    {
                        result &= this._validators[count].CheckStruct(property.GetValue(data, new object[] { count }), write,visible);
                    }
                    return result;
                }
                for (; count < this._validators.Length; count++)
                {
                    PropertyInfo prop = this._currentStruct.Properties[count];
                    object v1 = prop.GetValue(data, null);
                    // The &= keeps going after a failure, so every validator runs CheckStruct on
                    // its own value, unlike Check.
                    result &= this._validators[count].CheckStruct(v1, write, visible);
                }
                return result;
            }
            catch (Exception e)
            {
                if (Validator.DEBUG)
                {
                    MessageBox.Show("Ошибка в StructUnion.CheckStruct()\n" + e.Message);
                }
                return false;
            }
        }

        /// <summary>
        /// Packs a freshly filled struct through StructBase.GetValues, so calling this also
        /// refreshes the cached instance.
        /// </summary>
        public ushort[] GetValues() => this.Get().GetValues();
    }
}
