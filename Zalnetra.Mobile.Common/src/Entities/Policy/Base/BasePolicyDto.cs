/*
 * Abstract base holding only an integer PolicyId for policy requests and responses.
 */
using System;
namespace Zalnetra.Mobile.Common.Entities.Policy.Base
{
    public abstract class BasePolicyDto
    {
        public Int32 PolicyId { get; set; }
    }
}
