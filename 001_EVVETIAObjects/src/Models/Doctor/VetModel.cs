namespace EVVETIA.Objects.Models.Doctor
{
    /// <summary>
    /// A vet (referring or practice) as the Doctor service returns it for one vet; the shared
    /// layer only passes it on, so it carries no members of its own yet.
    /// </summary>
    public class VetModel
    {
    }
}
