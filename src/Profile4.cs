/// <summary>
/// Short story 4: as short story 2, with its own talk table.
/// </summary>
public class Profile4 : Profile2
{
}
