/*
 * Serializable model that carries only a long ID and nothing else.
 */
using System;

namespace Common.Model
{
    [Serializable]
    public class DepartmentModel
    {
        public long ID { get; set; }
    }
}
