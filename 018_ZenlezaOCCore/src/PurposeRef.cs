using Zenleza.OC.Shared;

namespace Zenleza.OC.Core
{
    /// <summary>
    /// Links an item to one of its project's purposes: the item lists it among its Purposes and
    /// the purpose among its Items.
    /// </summary>
    public class PurposeRef : SimpleEntity
    {
        private IItemBase _item;
        private IPurpose _purpose;

        public override void Delete()
        {
            // Unlinking from both ends first keeps neither side holding a deleted ref.
            if (_purpose != null)
                _purpose.Items.Remove(this);
            if (_item != null)
                _item.Purposes.Remove(this);
            base.Delete();
        }

        public void InitNew(IPurpose purpose, IItemBase item)
        {
            if (purpose == null)
                throw new InitializationException(ErrMsg.PurposeRef.PurposeRefNull);
            if (item == null)
                throw new InitializationException(ErrMsg.PurposeRef.ItemRefNull);
            _purpose = purpose;
            _item = item;
            _item.Purposes.Add(this);
            _purpose.Items.Add(this);
        }

        public IPurpose Purpose
        {
            get
            {
                if (_purpose == null)
                    throw new InitializationException(ErrMsg.PurposeRef.NoPurposeRef);
                return _purpose;
            }
        }

        public IItemBase Item
        {
            get
            {
                if (_item == null)
                    throw new InitializationException(ErrMsg.PurposeRef.NoItemRef);
                return _item;
            }
        }
    }
}
