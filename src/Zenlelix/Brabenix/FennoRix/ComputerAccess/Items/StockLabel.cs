/*
 * Abstract label built on BaseItem's output list. Each constructor records either a single
 * nullable product item id or a list of ids, and the other field stays null. Subclasses supply
 * Print.
 */
using System;
using System.Collections.Generic;
using Zenlelix.Brabenix.FennoRix.ComputerAccess.Output;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Items
{
    public abstract class StockLabel: BaseItem
    {
        protected Guid? _productItemId;
        protected List<Guid?> _productItemIds;

        public StockLabel(BaseOutput output): base(output)
        {
        }
        public StockLabel(Guid? productItemId, BaseOutput output): this(output)
        {
            this._productItemId = productItemId;
        }
        public StockLabel(List<Guid?> productItemIds, BaseOutput output): this(output)
        {
            this._productItemIds = productItemIds;
        }
        public abstract void Print();
    }
}
