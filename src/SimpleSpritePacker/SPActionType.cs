using System;

namespace SimpleSpritePacker
{
    /// <summary>
    /// Optimizer actions
    /// </summary>
    [Serializable]
    public enum SPActionType
    {
        /// <summary>
        /// Sprite added
        /// </summary>
        Sprite_Add,

        /// <summary>
        /// Sprite removed
        /// </summary>
        Sprite_Remove,
    }

}
