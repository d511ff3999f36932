/*
 * Bracelet working modes, numbered from 1, each with a Portuguese display label in its Description
 * attribute.
 */
using System.ComponentModel;

namespace WeltaTra.Domain.Enums
{
    public enum ModoDeTrabalho
    {
        [Description("Normal")]
        Normal = 1,
        [Description("Economia de bateria")]
        Economia = 2,
        [Description("Tempo real")]
        Tempo_Real = 3
    }
}
