/*
 * Serializable model that carries a long ID and a text description.
 */
using System;

namespace Common.Model
{
    [Serializable]
    public class NationModel
    {
        public long ID { get; set; }

        public string Description { get; set; }
    }
}
