namespace TinyIoC
{
    public enum DuplicateImplementationActions { RegisterSingle, RegisterMultiple, Fail };
    public enum NamedResolutionFailureActions { AttemptUnnamedResolution, Fail };
    public enum UnregisteredResolutionActions { AttemptResolve, Fail, GenericsOnly };
}
