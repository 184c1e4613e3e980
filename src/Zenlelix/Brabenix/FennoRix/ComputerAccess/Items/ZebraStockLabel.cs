/*
 * Concrete StockLabel whose two constructors pass either one product item id or a list of ids,
 * together with an output, straight through to StockLabel.
 */
using Zenlelix.Brabenix.FennoRix.ComputerAccess.Output;
using System;
using System.Collections.Generic;

namespace Zenlelix.Brabenix.FennoRix.ComputerAccess.Items {
    public class ZebraStockLabel : StockLabel {
        public ZebraStockLabel(Guid? productItemId, BaseOutput output) 
            : base(productItemId, output) 
        { }

        public ZebraStockLabel(List<Guid?> productItemIds, BaseOutput output)
            : base(productItemIds, output) 
        { }

        public override void Print() { }
    }
}
