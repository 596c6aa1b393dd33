/*
 * Builds key and value pairs for sending out. AddAspect appends one MaidAspectDataVO at a time,
 * and SerializeProperties writes the list under "aspects", with each item writing its own key and
 * value. There is no deserialization, so this type only ever goes outward.
 */
using System.Collections.Generic;
using Altetia.Data;

namespace DRAVAVAN.Frontpage.Data
{
    public class MaidDataVO : KAbstractDataVO
    {
        /// <summary>
        /// The setter is private, so callers change the list only through AddAspect.
        /// </summary>
        public List<MaidAspectDataVO> Aspects { get; private set; }

        public MaidDataVO() : base()
        {
            Aspects = new List<MaidAspectDataVO>();

            OptInSerialization();
        }

        public override void SerializeProperties()
        {
            Serialization.SerializeListVO<MaidAspectDataVO>("aspects", Aspects);
        }

        /// <summary>
        /// Appends without checking for an existing key, so duplicates are kept in insertion order.
        /// </summary>
        public void AddAspect(string key, string value)
        {
            MaidAspectDataVO _maidAspectDataVO = new MaidAspectDataVO();
            _maidAspectDataVO.Key = key;
            _maidAspectDataVO.Value = value;

            Aspects.Add(_maidAspectDataVO);
        }

        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }

    public class MaidAspectDataVO : KAbstractDataVO
    {
        public MaidAspectDataVO() : base()
        {
            OptInSerialization();
        }

        public string Key { get; set; }
        public string Value { get; set; }

        public override void SerializeProperties()
        {
            Serialization.SerializeElement("key", Key);
            Serialization.SerializeElement("value", Value);
        }
    }
}
