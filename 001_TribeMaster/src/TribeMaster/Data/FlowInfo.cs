/*
 * Wraps int, long and float values with inclusive bounds on top of ValueInfo<T>. Check tests
 * whether adding a delta would stay in range. Change adds a delta and Update sets a new value;
 * both clamp the result to [min, max] and pass the old and new value to DoChangeEvent with
 * OnValueChange. FloatInfo also tracks the truncated integer part and raises OnIntvChange when
 * that part moves.
 */
namespace TribeMaster.Data
{
    public class IntInfo : ValueInfo<int>
    {
        private int _min;
        private int _max;
        
        public IntInfo(int value, int min = int.MinValue, int max = int.MaxValue) : base(value)
        {
            _min = min;
            _max = max;
        }
        
        public int Min
        { get { return _min; } }

        public int Max
        { get { return _max; } }

        /// <summary>
        /// Check is stricter than Change. A delta that would leave the range is rejected here,
        /// while Change accepts it and clamps. With bounds 0..100 and value 95, Check(10) is false
        /// but Change(10) ends at 100. A zero delta always passes, even when the current value lies
        /// outside the bounds.
        /// </summary>
        public bool Check(int value)
        {
            if (value == 0) { return true; }
            if (_value + value < _min) { return false; }
            if (_value + value > _max) { return false; }
            return true;
        }

        public void Change(int value)
        {
            // A zero delta returns before any event. Any other delta calls DoChangeEvent, even
            // when clamping leaves the value where it was.
            if (value == 0) { return; }
            int oval = _value;
            _value += value;
            _value = _value < _min ? _min : _value;
            _value = _value > _max ? _max : _value;
            DoChangeEvent(OnValueChange, oval, _value);
        }

        public override void Update(int value)
        {
            // This returns early only when the requested value equals the current one. A different
            // request that clamps back to the current value still calls DoChangeEvent.
            if (_value == value) { return; }
            int oval = _value;
            _value = value;
            _value = _value < _min ? _min : _value;
            _value = _value > _max ? _max : _value;
            DoChangeEvent(OnValueChange, oval, _value);
        }
    }

    /// <summary>
    /// LongInfo repeats IntInfo's clamping rules with 64-bit values and bounds.
    /// </summary>
    public class LongInfo : ValueInfo<long>
    {
        private long _min;
        private long _max;

        public LongInfo(long value, long min = long.MinValue, long max = long.MaxValue) : base(value)
        {
            _min = min;
            _max = max;
        }

        public long Min
        { get { return _min; } }

        public long Max
        { get { return _max; } }

        public bool Check(long value)
        {
            if (value == 0) { return true; }
            if (_value + value < _min) { return false; }
            if (_value + value > _max) { return false; }
            return true;
        }

        public void Change(long value)
        {
            if (value == 0) { return; }
            long oval = _value;
            _value += value;
            _value = _value < _min ? _min : _value;
            _value = _value > _max ? _max : _value;
            DoChangeEvent(OnValueChange, oval, _value);
        }

        public override void Update(long value)
        {
            if (_value == value) { return; }
            long oval = _value;
            _value = value;
            _value = _value < _min ? _min : _value;
            _value = _value > _max ? _max : _value;
            DoChangeEvent(OnValueChange, oval, _value);
        }
    }

    public class FloatInfo : ValueInfo<float>
    {
        /// <summary>
        /// _intv caches (int)_value, which truncates toward zero, so 2.9 gives 2 and -2.9 gives -2.
        /// </summary>
        private int _intv;
        private float _min;
        private float _max;
        public ChangeEvent<int> OnIntvChange;

        public FloatInfo(float value, float min = float.MinValue, float max = float.MaxValue) : base(value)
        {
            _min = min;
            _max = max;
            // The integer part is seeded from the value as passed, before any bounds apply.
            _intv = (int)value;
        }

        public int Intv
        { get { return _intv; } }

        public float Min
        { get { return _min; } }

        public float Max
        { get { return _max; } }

        public override float Value
        {
            get { return _value; }
            // This setter keeps _intv in step but neither clamps nor raises an event, unlike
            // Change and Update.
            set { _value = value; _intv = (int)value; }
        }

        public bool Check(float value)
        {
            if (value == 0) { return true; }
            if (_value + value < _min) { return false; }
            if (_value + value > _max) { return false; }
            return true;
        }

        public void Change(float value)
        {
            if (value == 0) { return; }
            float oval = _value;
            _value += value;
            _value = _value < _min ? _min : _value;
            _value = _value > _max ? _max : _value;
            DoChangeEvent(OnValueChange, oval, _value);
            // OnIntvChange fires after OnValueChange, and only when the integer part moves. For
            // example, 2.7 plus 0.5 gives 3.2, so it is raised with (2, 3). 2.2 plus 0.5 gives 2.7
            // and raises nothing.
            int ival = _intv;
            _intv = (int)_value;
            if (ival != _intv && OnIntvChange != null) { OnIntvChange(ival, _intv); }
        }

        public override void Update(float value)
        {
            if (_value == value) { return; }
            float oval = _value;
            _value = value;
            _value = _value < _min ? _min : _value;
            _value = _value > _max ? _max : _value;
            DoChangeEvent(OnValueChange, oval, _value);
            int ival = _intv;
            _intv = (int)_value;
            if (ival != _intv && OnIntvChange != null) { OnIntvChange(ival, _intv); }
        }
    }
}
