/*
 * Serializable value type holding a product's name, id and consumable flag.
 */
using System;

namespace Sdkbox
{
    [System.Serializable]
    public struct ProductDescription
    {
        public string name;
        public string id;
        public bool consumable;
    }
}
