/*
 * Serializable model that carries only a long ID and nothing else.
 */
using System;

namespace Common.Model
{
    [Serializable]
    public class ItemLotsAndExpirationModel
    {
        public long ID { get; set; }
    }
}
