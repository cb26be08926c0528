// Stand-in for MonoMod and HookGen's hooks, on Mono.Cecil: an IL hook rewrites the stand-in game's
// method as read from its own assembly.
using Mono.Cecil;
using Mono.Cecil.Cil;
using MonoMod.Cil;

namespace MonoMod.Cil
{
    public enum MoveType
    {
        Before,
        AfterLabel
    }

    public class ILContext(Type type, string name)
    {
        public delegate void Manipulator(ILContext il);
        public readonly MethodDefinition Method = ModuleDefinition.ReadModule(type.Assembly.Location).GetType(type.FullName).Methods.First(x => x.Name == name);
        public void Invoke(Manipulator manipulator)
        {
            manipulator(this);
            // Only the edited Cecil copy, read from the assembly file, changes and is printed. A
            // MonoMod IL hook would also change the method that actually runs, but here it runs as
            // before.
            Console.WriteLine($"{Method.FullName}\n{string.Join("\n", Method.Body.Instructions)}");
        }
    }

    public class ILCursor(ILContext context)
    {
        private MoveType moveType;
        public Instruction Next { get; private set; } = context.Method.Body.Instructions[0];
        public bool TryGotoNext(Func<Instruction, bool> predicate) => TryGotoNext(MoveType.Before, predicate);
        public bool TryGotoNext(MoveType moveType, Func<Instruction, bool> predicate)
        {
            for (Instruction instruction = Next; instruction != null; instruction = instruction.Next)
            {
                if (predicate(instruction))
                {
                    (Next, this.moveType) = (instruction, moveType);
                    return true;
                }
            }
            return false;
        }

        public void EmitDelegate<T>(T callback) where T : Delegate
        {
            // Emits a plain call to the callback's method and never passes the delegate's target,
            // so a captured state is lost. MonoMod's EmitDelegate also handles delegates that have
            // a target.
            Instruction call = Instruction.Create(OpCodes.Call, context.Method.Module.ImportReference(callback.Method));
            context.Method.Body.GetILProcessor().InsertBefore(Next, call);
            foreach (Instruction branch in context.Method.Body.Instructions.Where(x => moveType == MoveType.AfterLabel && x.Operand == Next))
            {
                branch.Operand = call;
            }
        }

        public override string ToString() => $"{context.Method.FullName} at {Next}";
    }

    public static class ILPatternMatchingExt
    {
        public static bool MatchLdcR4(this Instruction instruction, float value) => instruction.OpCode == OpCodes.Ldc_R4 && (float)instruction.Operand == value;
        public static bool MatchLdsfld<T>(this Instruction instruction, string name) => instruction.OpCode == OpCodes.Ldsfld && instruction.Operand is FieldReference field && field.Name == name && field.DeclaringType.FullName == typeof(T).FullName.Replace('+', '/');
        public static bool MatchBrtrue(this Instruction instruction, out Instruction target) => (target = instruction.Operand as Instruction) != null && instruction.OpCode.Code is Code.Brtrue or Code.Brtrue_S;
    }
}

namespace On
{
    public static class RainWorld
    {
        public delegate void orig_OnModsInit(global::RainWorld self);
        public delegate void hook_OnModsInit(orig_OnModsInit orig, global::RainWorld self);
        public static event hook_OnModsInit OnModsInit;
        internal static void Invoke(orig_OnModsInit orig, global::RainWorld self) => (OnModsInit?.GetInvocationList() ?? []).Cast<hook_OnModsInit>().Aggregate(orig, (inner, hook) => world => hook(inner, world))(self);
    }
}

namespace IL
{
    public static class Player
    {
        public static event ILContext.Manipulator PyroDeathThreshold
        {
            add => new ILContext(typeof(global::Player), nameof(PyroDeathThreshold)).Invoke(value);
            // Removing a handler does nothing here, whereas HookGen's remove undoes the IL hook.
            remove { }
        }
    }

    public static class BubbleGrass
    {
        public static event ILContext.Manipulator Update
        {
            add => new ILContext(typeof(global::BubbleGrass), nameof(Update)).Invoke(value);
            remove { }
        }
    }
}
