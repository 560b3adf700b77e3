/*
 * Keeps a process-wide, settable day count used as the experience-alert window.
 */
namespace CORE.CrossCutting
{
    public static class Parameter
    {
        public static int QtdDiaAvisoPrazoExperiencia { get; set; } = 5;
    }
}
