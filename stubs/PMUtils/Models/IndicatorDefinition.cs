// Stand-in for the host program's library PMUtils (not served by any registry): an indicator.
using PMUtils.Enumerates;

namespace PMUtils.Models
{
    /// <summary>
    /// One indicator of a unit. No Equals override: an indicator is one object everywhere.
    /// </summary>
    public class IndicatorDefinition
    {
        private readonly IndicatorType _indicatorType;
        private readonly decimal _defaultValue;
        private string _name;

        public IndicatorDefinition(IndicatorType indicatorType, decimal defaultValue)
        {
            _indicatorType = indicatorType;
            _defaultValue = defaultValue;
        }

        public IndicatorType IndicatorType => _indicatorType;
        public decimal DefaultValue => _defaultValue;
        public string Name { get => _name; set => _name = value; }

        public override string ToString()
        {
            return string.IsNullOrEmpty(_name) ? _indicatorType.ToString() : _indicatorType + "#" + _name;
        }
    }
}
