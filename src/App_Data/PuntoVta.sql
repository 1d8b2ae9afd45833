-- PuntoVta: products, the restaurant's tables and the lines of each table's orders.
-- Plain T-SQL that SQL Server and the SQLite stand-in in stubs/SqlServer both take.
CREATE TABLE ProductosNuevo (
    idProducto bigint NOT NULL PRIMARY KEY,
    Descripcion nvarchar(100) NOT NULL,
    Precio money NOT NULL,
    Imagen nvarchar(200) NULL
);

-- The inserts of ComandaDMesero and ComandaDCajero give the values in this column order.
CREATE TABLE OrdenProducto (
    NumOrden bigint NOT NULL,
    Consec smallint NOT NULL,
    Comanda bigint NULL,
    Cantidad float NOT NULL,
    Producto bigint NOT NULL,
    Precio money NOT NULL,
    Valor money NOT NULL,
    Mesa smallint NOT NULL,
    Cuenta smallint NOT NULL
);

CREATE TABLE Mesas (
    Mesa smallint NOT NULL PRIMARY KEY
);

INSERT INTO ProductosNuevo (idProducto, Descripcion, Precio, Imagen) VALUES
    (1, 'Taco de pastor', 12.50, NULL),
    (2, 'Taco de suadero', 13.00, NULL),
    (3, 'Taco de bistec', 14.00, NULL),
    (4, 'Taco de chorizo', 12.00, NULL),
    (5, 'Taco de pollo', 11.50, NULL),
    (6, 'Taco de lengua', 18.00, NULL),
    (7, 'Quesadilla', 25.00, NULL),
    (8, 'Agua de horchata', 20.00, NULL),
    (9, 'Refresco', 18.50, NULL),
    (10, 'Cafe de olla', 15.00, NULL);

INSERT INTO Mesas (Mesa) VALUES (1), (2), (3), (4), (5), (6), (7), (8), (9), (10);
