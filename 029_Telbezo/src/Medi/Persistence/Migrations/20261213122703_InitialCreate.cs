/*
 * Creates the SQLite schema for medication orders in Up and removes it in Down. Orders is the
 * parent of OrderChecks and OrderEntries, and OrderChecks is the parent of
 * MedicationOrderCheckMissing. All three links cascade on delete, so deleting an order removes its
 * entries, its checks and the checks' missing rows. Requisitions is tied to no other table.
 */
using System;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace Telbezo.Medi.Persistence.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // Orders is created first because later tables declare foreign keys to it. SQLite
            // stores TEXT of any length, so the maxLength values here do not limit what the
            // database accepts.
            migrationBuilder.CreateTable(
                name: "Orders",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false),
                    PflegerId = table.Column<int>(type: "INTEGER", nullable: false),
                    OidGda = table.Column<string>(type: "TEXT", maxLength: 200, nullable: false),
                    SentAt = table.Column<DateTime>(type: "TEXT", nullable: true),
                    Note = table.Column<string>(type: "TEXT", maxLength: 1000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Orders", x => x.Id);
                });

            // Requisitions keeps PflegerId, OidGda and SeniorMedikamentId as plain columns with no
            // foreign key, so it can be created, filled and dropped independently of the order
            // tables.
            migrationBuilder.CreateTable(
                name: "Requisitions",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false),
                    PflegerId = table.Column<int>(type: "INTEGER", nullable: false),
                    OidGda = table.Column<string>(type: "TEXT", nullable: false),
                    SentAt = table.Column<DateTime>(type: "TEXT", nullable: true),
                    SeniorMedikamentId = table.Column<int>(type: "INTEGER", nullable: false),
                    Amount = table.Column<string>(type: "TEXT", maxLength: 50, nullable: true),
                    Note = table.Column<string>(type: "TEXT", maxLength: 1000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_Requisitions", x => x.Id);
                });

            // Each OrderChecks row is tied to an order through MedicationOrderId, which the
            // foreign key below links to Orders.Id.
            migrationBuilder.CreateTable(
                name: "OrderChecks",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    MedicationOrderId = table.Column<int>(type: "INTEGER", nullable: false),
                    PflegerId = table.Column<int>(type: "INTEGER", nullable: false),
                    Date = table.Column<DateTime>(type: "TEXT", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrderChecks", x => x.Id);
                    // With Cascade, deleting an order deletes its checks, and that deletion
                    // cascades further to MedicationOrderCheckMissing.
                    table.ForeignKey(
                        name: "FK_OrderChecks_Orders_MedicationOrderId",
                        column: x => x.MedicationOrderId,
                        principalTable: "Orders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each OrderEntries row names a SeniorMedikamentId with an optional Amount of up to 50
            // characters and an optional Note. No unique index limits how many rows one order may
            // hold for the same value.
            migrationBuilder.CreateTable(
                name: "OrderEntries",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    MedicationOrderId = table.Column<int>(type: "INTEGER", nullable: false),
                    PflegerId = table.Column<int>(type: "INTEGER", nullable: false),
                    SeniorMedikamentId = table.Column<int>(type: "INTEGER", nullable: false),
                    Note = table.Column<string>(type: "TEXT", maxLength: 1000, nullable: true),
                    Amount = table.Column<string>(type: "TEXT", maxLength: 50, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_OrderEntries", x => x.Id);
                    table.ForeignKey(
                        name: "FK_OrderEntries_Orders_MedicationOrderId",
                        column: x => x.MedicationOrderId,
                        principalTable: "Orders",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // MedicationOrderCheckMissing hangs off a check, not an order. It reaches Orders only
            // through OrderChecks, which is why it is created after OrderChecks.
            migrationBuilder.CreateTable(
                name: "MedicationOrderCheckMissing",
                columns: table => new
                {
                    Id = table.Column<int>(type: "INTEGER", nullable: false)
                        .Annotation("Sqlite:Autoincrement", true),
                    MedicationOrderCheckId = table.Column<int>(type: "INTEGER", nullable: false),
                    SeniorMedikamentId = table.Column<int>(type: "INTEGER", nullable: false),
                    Note = table.Column<string>(type: "TEXT", maxLength: 1000, nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_MedicationOrderCheckMissing", x => x.Id);
                    table.ForeignKey(
                        name: "FK_MedicationOrderCheckMissing_OrderChecks_MedicationOrderCheckId",
                        column: x => x.MedicationOrderCheckId,
                        principalTable: "OrderChecks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Each foreign key column gets a non-unique index, so finding the children of a given
            // check or order can use the index instead of a full table scan.
            migrationBuilder.CreateIndex(
                name: "IX_MedicationOrderCheckMissing_MedicationOrderCheckId",
                table: "MedicationOrderCheckMissing",
                column: "MedicationOrderCheckId");

            migrationBuilder.CreateIndex(
                name: "IX_OrderChecks_MedicationOrderId",
                table: "OrderChecks",
                column: "MedicationOrderId");

            migrationBuilder.CreateIndex(
                name: "IX_OrderEntries_MedicationOrderId",
                table: "OrderEntries",
                column: "MedicationOrderId");

            // Unlike the indexes above, this one is unique: at most one Requisitions row may hold
            // a given SeniorMedikamentId, and inserting a second row with the same value fails.
            migrationBuilder.CreateIndex(
                name: "IX_Requisitions_SeniorMedikamentId",
                table: "Requisitions",
                column: "SeniorMedikamentId",
                unique: true);
        }

        /// <inheritdoc />
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Down drops children before parents, the reverse of Up. MedicationOrderCheckMissing
            // goes before OrderChecks, and OrderEntries and OrderChecks go before Orders, so no
            // table is dropped while another still references it.
            migrationBuilder.DropTable(
                name: "MedicationOrderCheckMissing");

            migrationBuilder.DropTable(
                name: "OrderEntries");

            // Requisitions has no foreign keys, so its place in this sequence does not affect the
            // others.
            migrationBuilder.DropTable(
                name: "Requisitions");

            migrationBuilder.DropTable(
                name: "OrderChecks");

            // Orders is dropped last because OrderChecks and OrderEntries referenced it.
            migrationBuilder.DropTable(
                name: "Orders");
        }
    }
}
